/*
 * Sorts the shop rows into two fixed pools of widgets at initialization. Egg rows go to the gacha
 * widgets and every other row goes to the in-app widgets. Rows beyond a pool's size are dropped
 * and unused widgets are deactivated. Gacha rows are stored in _gachaRows in widget order, so a
 * gacha widget's index also indexes that list. ShowGachaInfo relies on this to find the spin
 * matching the row's tag. Refresh touches only the widgets that were bound.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zaltanix.IdleMarket.UI.Widgets;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// The shop tab: one widget per visible row of the shop table, the gacha machines (eggs) in the
    /// gacha widgets and every other row as a pack bought through DataManager.Pay. A machine's
    /// button opens its info view, whose spin is the one shown with the row's tag.
    /// </summary>
    public class ShopMenu : MarketMenu
    {
        [Inject] private UMgrShop _mgrShop;
        [Inject] private Zaltanix.IdleMarket.Model.MarketGameStaticModel _gameStaticModel;

        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;
        [SerializeField] private List<ShopInAppWidget> _inAppWidgets;
        [SerializeField] private List<ShopGachaWidget> _gachaWidgets;
        [SerializeField] private ShopGachaInfoView _gachaInfoView;

        private int _inAppCount;
        private int _gachaCount;
        /// <summary>
        /// Row i is shown by gacha widget i. A row is added only when a widget is free, so the list
        /// never outgrows _gachaWidgets.
        /// </summary>
        private readonly List<UDataShop> _gachaRows = new List<UDataShop>();

        protected override void InitializeInternal()
        {
            base.InitializeInternal();

            _mgrShop.LoopData((dataShop, index, count) =>
            {
                // Only the NORMALEGG and EPICEGG goods count as gacha machines.
                if (dataShop.goodsId == DataID.NORMALEGG || dataShop.goodsId == DataID.EPICEGG)
                {
                    // An egg row that arrives once every gacha widget is taken is skipped; it does
                    // not go to the in-app pool.
                    if (_gachaCount < _gachaWidgets.Count)
                    {
                        _gachaRows.Add(dataShop);
                        _gachaWidgets[_gachaCount++].SetGacha(dataShop);
                    }
                }
                else if (_inAppCount < _inAppWidgets.Count)
                {
                    _inAppWidgets[_inAppCount++].Init(dataShop);
                }
                // The callback returns false for every row, even once both pools are full.
                return false;
            });

            // Widgets left without a row stay hidden.
            for (int i = _inAppCount; i < _inAppWidgets.Count; i++)
                _inAppWidgets[i].gameObject.SetActive(false);
            for (int i = _gachaCount; i < _gachaWidgets.Count; i++)
                _gachaWidgets[i].gameObject.SetActive(false);
        }

        /// <summary>
        /// The index must be below the number of bound gacha widgets: with two bound, only 0 and 1
        /// are valid.
        /// </summary>
        public void ShowGachaInfo(int index)
        {
            // Spins are checked in GachaSpins order and the first whose visual_index equals the
            // row's tag is shown. If none matches, nothing opens.
            foreach (string id in _gameStaticModel.GachaSpins)
            {
                var spin = _gameStaticModel.GetGachaSpin(id);
                if (spin.visual_index == _gachaRows[index].tag)
                {
                    _gachaInfoView.Show(spin, 0.2f, _gachaRows[index]);
                    return;
                }
            }
        }

        protected override void Refresh()
        {
            base.Refresh();

            // These loops stop at the bound counts, so widgets deactivated at initialization are
            // never refreshed.
            for (int i = 0; i < _inAppCount; i++)
                _inAppWidgets[i].Refresh();
            for (int i = 0; i < _gachaCount; i++)
                _gachaWidgets[i].Refresh();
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
