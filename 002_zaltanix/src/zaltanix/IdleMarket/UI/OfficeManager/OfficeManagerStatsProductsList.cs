/*
 * Lists one overview card per built shop zone and marks the cards with the highest and lowest
 * TotalProductionPerMinute. At initialization, cards already placed under the container are
 * registered and hidden, and the first one also becomes the template for clones. Cards are matched
 * to zones by model reference. When a zone has no card, a new one is instantiated, injected and
 * registered. _products and _usage are parallel lists that RegisterProductOverview keeps in step.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsProductsList : DisplayerBase<MarketModel>
    {
        [SerializeField]
        private Transform _productsContainer;
        /// <summary>
        /// Shares indexes with _usage: _usage[i] tells whether _products[i] is marked in use.
        /// </summary>
        private List<OfficeManagerStatsProductOverview> _products;
        private List<bool> _usage;
        private OfficeManagerStatsProductOverview _prefab;

        [Inject]
        protected DiContainer Container { get; private set; }

        protected override void InitializeInternal()
        {
            _products = new List<OfficeManagerStatsProductOverview>();
            _usage = new List<bool>();

            var allProducts = _productsContainer.GetComponentsInChildren<OfficeManagerStatsProductOverview>();

            // The template is the first card found, so the container needs at least one active
            // card at initialization, or allProducts[0] throws.
            if (_prefab == null)
            {
                _prefab = allProducts[0];
            }

            foreach (var product in allProducts)
            {
                RegisterProductOverview(product);
                HideProductOverview(product);
            }
        }

        protected override void ShowInternal(MarketModel element)
        {
            OfficeManagerStatsProductOverview bestProduct = null;
            OfficeManagerStatsProductOverview worstProduct = null;

            foreach (var zone in element.zones.Values)
            {
                if (zone.isShop && zone.IsBuilt)
                {
                    // A card already bound to this zone's model is reused, so showing the list
                    // again does not add duplicate cards.
                    var product = FindProductOverview(zone);
                    if (product == null)
                    {
                        product = ProvideProductOverview();
                    }

                    product.Show(zone);
                    // Each card is reset to normal before ranking, so a best or worst highlight
                    // from an earlier Show is cleared from cards that no longer hold it.
                    product.AsNormalProduct();
                    product.gameObject.SetActive(true);

                    // Strict comparisons keep the first zone met on ties, in the order
                    // model.zones.Values yields them.
                    if (worstProduct == null || zone.TotalProductionPerMinute < worstProduct.model.TotalProductionPerMinute)
                    {
                        worstProduct = product;
                    }

                    if (bestProduct == null || zone.TotalProductionPerMinute > bestProduct.model.TotalProductionPerMinute)
                    {
                        bestProduct = product;
                    }
                }
            }

            // The best and worst cards are the same when exactly one shop qualifies or when every
            // shop has equal production; both are null when no shop qualifies.
            if (bestProduct == worstProduct)
            {
                if (bestProduct != null)
                {
                    bestProduct.AsNormalProduct();
                }
            }
            else
            {
                // The first qualifying zone sets both variables, so if they differ neither is
                // null.
                bestProduct.AsBestProduct();
                worstProduct.AsWorstProduct();
            }
        }

        protected void RegisterProductOverview(OfficeManagerStatsProductOverview product)
        {
            _products.Add(product);
            _usage.Add(false);
        }

        protected OfficeManagerStatsProductOverview FindProductOverview(GeneratorModel zone)
        {
            for (int i = 0; i < _products.Count; i++)
            {
                if (_products[i].model == zone)
                {
                    return _products[i];
                }
            }

            return null;
        }

        protected OfficeManagerStatsProductOverview ProvideProductOverview()
        {
            OfficeManagerStatsProductOverview v = null;

            for (int i = 0; i < _usage.Count && v == null; i++)
            {
                if (!_usage[i])
                {
                    v = _products[i];
                }
            }

            // The card returned is a new clone of _prefab, registered with its usage flag set to
            // false.
            v = CreateProductOverview();
            RegisterProductOverview(v);

            return v;
        }

        protected void UseProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            // IndexOf compares by reference, so the card must have been registered; an
            // unregistered card gives -1 and the indexer throws.
            var index = _products.IndexOf(productOverview);
            _usage[index] = true;
        }

        protected void FreeProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            var index = _products.IndexOf(productOverview);
            _usage[index] = false;
        }

        protected OfficeManagerStatsProductOverview CreateProductOverview()
        {
            // Instantiate alone does not pass through the DI container, so InjectGameObject fills
            // the [Inject] members on the clone's components.
            var instance = Object.Instantiate(_prefab, _productsContainer);
            Container.InjectGameObject(instance.gameObject);
            return instance;
        }

        protected void ShowProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            productOverview.gameObject.SetActive(true);
            UseProductOverview(productOverview);
        }

        protected void HideProductOverview(OfficeManagerStatsProductOverview productOverview)
        {
            productOverview.gameObject.SetActive(false);
            FreeProductOverview(productOverview);
        }
    }
}
