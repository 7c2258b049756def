/*
 * Shows the evolution levels as a row of icon nodes with a pagination indicator, and marks the
 * market's current level as selected. InitializeInternal collects the child nodes, gives each one
 * its index and shrinks it. ShowInternal then deselects the previous selection and selects
 * element.evolution. Selecting scales that node up, activates the matching indicator node, scrolls
 * the list and updates the "n/total" label. CurrentSelectedIndex is the state that selecting and
 * deselecting share.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Pagination;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Evolution
{
    public class EvolutionLevelsListDisplayer : DisplayerBase<MarketModel>
    {
        [SerializeField]
        private PaginationIndicator _paginationIndicator;
        [SerializeField]
        private ScrollRect _scroll;
        [SerializeField]
        private TextMeshProUGUI _scrollIndexLabel;
        [Inject]
        protected MarketSystem MarketSystem { get; private set; }
        /// <summary>
        /// Nodes follow hierarchy order from GetComponentsInChildren, with inactive children
        /// included, and a node's array index is the evolution level it shows.
        /// </summary>
        protected EvolutionLevelsListNodeDisplayer[] _nodes;

        public int CurrentSelectedIndex { get; private set; }

        protected override void InitializeInternal()
        {
            _paginationIndicator.Initialize();

            _nodes = GetComponentsInChildren<EvolutionLevelsListNodeDisplayer>(true);

            for (int i = 0; i < _nodes.Length; i++)
            {
                var node = _nodes[i];

                node.Show(i);
                node.AsInactive(0.4f);
            }

            // -1 means nothing is selected, so the first DeselectCurrent leaves every node alone
            // because of the range check in DeselectNode.
            CurrentSelectedIndex = -1;
        }

        protected override void ShowInternal(MarketModel element)
        {
            DeselectCurrent(0.4f);
            Select(element.evolution, 0.4f);
        }

        public void Select(int evolutionLevel, float duration = 0.4f)
        {
            // The level is used directly as an array index, so it must be below _nodes.Length; the
            // node scales over a fixed 0.4 seconds whatever duration is passed.
            _nodes[evolutionLevel].AsActive(0.4f);
            _paginationIndicator.ActivateNode(evolutionLevel, duration);
            // Spreads the levels evenly across the scroll width: level 3 with MaxEvolutionLevel 6
            // gives 0.5, level 0 gives 0 and the maximum level gives 1.
            var normalizedPositionValue = (float)evolutionLevel / MarketSystem.MaxEvolutionLevel;
            _scroll.DOHorizontalNormalizedPos(normalizedPositionValue, duration);
            CurrentSelectedIndex = evolutionLevel;
            RefreshIndexLabel();
        }

        public void DeselectCurrent(float duration = 0.4f)
        {
            _paginationIndicator.DeactivateCurrentNode(duration);
            DeselectNode(CurrentSelectedIndex, duration);
        }

        private void DeselectNode(int nodeIndex, float duration)
        {
            if (nodeIndex >= 0 && nodeIndex < _nodes.Length)
            {
                _nodes[nodeIndex].AsInactive(duration);
            }
        }

        private void RefreshIndexLabel()
        {
            // Shows the one-based position over the level count, so index 3 with MaxEvolutionLevel
            // 6 reads "4/7".
            _scrollIndexLabel.text = (CurrentSelectedIndex + 1).ToString() + "/" + (MarketSystem.MaxEvolutionLevel + 1).ToString();
        }
    }
}
