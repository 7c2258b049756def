/*
 * Fills a summary card for one generator's shop in the office manager stats. Showing sets the shop
 * and product names, product icon, level and star rating. Refresh writes the current production,
 * per-minute profits and client capacity from the current model. The caller marks the card as
 * best, worst or neither through three methods that toggle two badge objects.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsProductOverview : DisplayerBase<GeneratorModel>
    {
        [SerializeField] private zaltanix.ui.TextLocalize _shopNameLabel;

        [SerializeField] private zaltanix.ui.TextLocalize _productNameLabel;

        [SerializeField] private Image _icon;

        [SerializeField] private TextMeshProUGUI _levelLabel;

        [SerializeField] private TextMeshProUGUI _valueLabel;

        [SerializeField] private TextMeshProUGUI _profitsOverTimeLabel;

        [SerializeField] private TextMeshProUGUI _clientsCapacityLabel;

        [SerializeField] private TextMeshProUGUI _starsLabel;

        [SerializeField] private Slider _starsSlider;

        [SerializeField] private GameObject _bestArea;

        [SerializeField] private GameObject _worstArea;

        /// <summary>
        /// Provides the shop rating system that computes the star value.
        /// </summary>
        [Inject] private MarketSystem _marketSystem;

        [Inject] protected IAssetProvider AssetProvider { get; private set; }

        protected override void ShowInternal(GeneratorModel element)
        {
            _shopNameLabel.key = element.NameKey;
            _productNameLabel.key = element.ProductNameKey;
            _shopNameLabel.Localize();
            _productNameLabel.Localize();
            _icon.sprite = AssetProvider.ProvideResourceByName<Sprite>(element.ProductIconName);
            _levelLabel.text = element.level.ToString();

            // The rating feeds the label at one decimal, as in 3.46 becoming "3.5", and feeds the
            // slider unrounded.
            float currentRating = _marketSystem.ShopRatingSystem.CalculateRating(element);
            _starsLabel.text = currentRating.ToString("N1");
            _starsSlider.value = currentRating;
        }

        /// <summary>
        /// Reads live figures from model; both per-minute lines reuse the localized CM_PER_MIN
        /// format, with the short-unit value as {0}.
        /// </summary>
        public override void Refresh()
        {
            _valueLabel.text = model.GetCurrentProduction().ToShortUnitWithUnits();
            string perMinuteFormat = Language.Get("CM_PER_MIN", "COMMON");
            _profitsOverTimeLabel.text = string.Format(perMinuteFormat, model.TotalProductionPerMinute.ToShortUnitWithUnits()); ;
            _clientsCapacityLabel.text = string.Format(perMinuteFormat, model.ClientsPerMinute.ToShortUnitWithUnits());
        }

        /// <summary>
        /// Between them, the three badge methods leave at most one of the best and worst areas
        /// active.
        /// </summary>
        public void AsBestProduct()
        {
            _bestArea.SetActive(true);
            _worstArea.SetActive(false);
        }

        public void AsWorstProduct()
        {
            _bestArea.SetActive(false);
            _worstArea.SetActive(true);
        }

        public void AsNormalProduct()
        {
            _bestArea.SetActive(false);
            _worstArea.SetActive(false);
        }
    }
}
