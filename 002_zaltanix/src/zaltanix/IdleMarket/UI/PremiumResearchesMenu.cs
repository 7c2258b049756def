/*
 * Binds research rows to a fixed pool of widgets once, at initialization, and afterwards refreshes
 * only the widgets that got a row. _researchCount records how many widgets were bound, and any
 * widgets past it are deactivated. Each bound widget calls back into Refresh after a purchase, so
 * the whole list is redrawn.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zaltanix.IdleMarket.UI.Widgets;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The researches tab: one widget per visible research row, in the table's display order;
    /// each widget upgrades its research through DataManager.PayLevel.
    /// </summary>
    public class PremiumResearchesMenu : MarketMenu
    {
        [Inject] private UMgrResearch _mgrResearch;

        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;
        [SerializeField] private List<EpicResearchWidget> _researchWidgets;

        /// <summary>
        /// The number of bound widgets, never more than _researchWidgets.Count. Refresh stops at
        /// this count, not at the list size.
        /// </summary>
        private int _researchCount;

        protected override void InitializeInternal()
        {
            base.InitializeInternal();

            _mgrResearch.LoopData((dataResearch, index, count) =>
            {
                // With 5 widgets and 7 rows, rows one to five are bound and _researchCount ends at
                // 5. For the remaining rows the callback returns true and binds nothing.
                if (_researchCount >= _researchWidgets.Count)
                    return true;

                var widget = _researchWidgets[_researchCount++];
                // The purchase callback is set before Init, so it is already in place when the
                // widget receives its row.
                widget.SetPurchaseCallback(Refresh);
                widget.Init(dataResearch);
                return false;
            });

            // With 3 rows and 5 widgets, widgets 3 and 4 are deactivated.
            for (int i = _researchCount; i < _researchWidgets.Count; i++)
                _researchWidgets[i].gameObject.SetActive(false);
        }

        protected override void Refresh()
        {
            base.Refresh();

            for (int i = 0; i < _researchCount; i++)
                _researchWidgets[i].Refresh();
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }
    }
}
