/*
 * Displays a generator model's products as a list of nodes, where node i shows product i.
 * Initialization gathers every node already placed under the serialized containers into one
 * ordered list and hides them. Showing a model fills and activates the first ProductsCount nodes,
 * cloning the first container when more are needed, and hides the rest. Refresh only restyles the
 * shown nodes, so it depends on an earlier show having created enough of them.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.IdleMarket.Generators;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.SellingPoint
{
    public class SellingPointProductListDisplayer : DisplayerBase<GeneratorModel>
    {
        #region SerializedFields

        /// <summary>
        /// Containers are scanned in list order, and the first one is also the template that is
        /// cloned when the scene holds too few nodes.
        /// </summary>
        [SerializeField]
        private List<Transform> _productsContainer = new List<Transform>();

        #endregion

        #region PrivateFields

        private SellingPointProductListNode _nodePrefab;
        /// <summary>
        /// The order of this list is the product index order, and nodes are only ever added at its
        /// end.
        /// </summary>
        private List<SellingPointProductListNode> _nodes;

        #endregion

        #region Accesors

        [Inject]
        protected DiContainer Container { get; private set; }

        #endregion

        #region Methods

        protected override void InitializeInternal()
        {
            _nodes = new List<SellingPointProductListNode>();
            for (int i = 0; i < _productsContainer.Count; i++)
            {
                // A container may hold several nodes, and all of them are registered in hierarchy
                // order.
                SellingPointProductListNode[] nodes = _productsContainer[i].GetComponentsInChildren<SellingPointProductListNode>();
                foreach (SellingPointProductListNode node in nodes)
                {
                    if (_nodePrefab == null)
                    {
                        _nodePrefab = node;
                    }
                    RegisterNode(node);
                    HideNode(node);
                }
            }
        }

        protected override void ShowInternal(GeneratorModel element)
        {
            for (int i = 0; i < element.ProductsCount; i++)
            {
                // One clone can cover several upcoming indices. With three containers of two nodes
                // each and 8 products, index 6 clones container 0 and adds nodes 6 and 7, and
                // index 7 then reuses node 7.
                if (i >= _nodes.Count)
                {
                    Debug.Log("Creating new nodes for product index " + i);
                    SellingPointProductListNode[] newNodes = CreateNode();
                    for (int j = 0; j < newNodes.Length; j++)
                    {
                        RegisterNode(newNodes[j]);
                    }
                }
                SellingPointProductListNode node = _nodes[i];
                ShowNode(node);
                node.ShowProduct(element, i);
            }

            // Nodes left over from a model with more products stay in the list but are
            // deactivated.
            for (int i = element.ProductsCount; i < _nodes.Count; i++)
            {
                SellingPointProductListNode node = _nodes[i];
                HideNode(node);
            }
        }

        public override void Refresh()
        {
            // Expects ShowInternal to have run for this model, so that every product index already
            // has a node.
            for (int i = 0; i < model.ProductsCount; i++)
            {
                SellingPointProductListNode node = _nodes[i];
                node.Refresh();
            }
        }

        private SellingPointProductListNode[] CreateNode()
        {
            // The clone is placed as a sibling of the first container, so it joins the same
            // layout.
            Transform node = Instantiate(_productsContainer[0], _productsContainer[0].transform.parent);
            SellingPointProductListNode[] ret = node.GetComponentsInChildren<SellingPointProductListNode>();
            foreach (SellingPointProductListNode item in ret)
            {
                // Unity's Instantiate does not run Zenject injection, so each cloned node is
                // injected here before ShowProduct reads its AssetProvider.
                Container.InjectGameObject(item.gameObject);
            }
            return ret;
        }

        private void RegisterNode(SellingPointProductListNode node)
        {
            _nodes.Add(node);
        }
        
        private void ShowNode(SellingPointProductListNode node)
        {
            node.gameObject.SetActive(true);
        }

        private void HideNode(SellingPointProductListNode node)
        {
            node.gameObject.SetActive(false);
        }

        #endregion
    }
}
