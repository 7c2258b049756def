/*
 * Shop tile for a paid pack. Init stores the UDataShop entry and asks DataManager for the matching
 * pay item. Refresh draws the localized amount, an optional featured tag, the icon and the pay
 * config. BuyInApp starts the payment through DataManager. Init must come before Refresh and
 * BuyInApp, since both read the entry it stores.
 */
using UTools;
using TMPro;
using Zaltanix.IdleMarket.Market;
using zaltanix.corebase.user;
using zaltanix.corebase;
using zaltanix.inapp;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Core.Game.Utils;
using Zenject;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class ShopInAppWidget : MonoBehaviour
    {
        public CanvasGroup Content;

        [SerializeField] private TextMeshProUGUI _amountLabel;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _featuredLabel;

        [Inject] private MarketSystem _marketSystem;
        [Inject] private DiContainer _zenject;
        [Inject] private MarketGameStaticModel _marketGameStaticModel;
        [Inject] private InAppSystem _inAppSystem;
        [Inject] private NativeInAppSystem _nativeInAppSystem;

        [Inject] protected UISystem _uiSystem;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private IAssetProvider _assetProvider;

        private zaltanix.corebase.InAppStaticModel _inAppStaticModel;
        [SerializeField] private PayConfig payConfig;
        private UDataShop dataShop;
        private UPayItem payItem;

        #region Init

        public void Init(UDataShop dataShop)
        {
            this.dataShop = dataShop;

            // goodsType is cast to UDealPayReason, and the same id, type and count are passed
            // again when paying.
            payItem = DataManager.GetPay(dataShop.goodsId, (UDealPayReason)dataShop.goodsType, dataShop.goodsCount);
        }

        public void Refresh()
        {
            string amountFormat = Language.Get("UI_GEMS", "UI");
            _amountLabel.text = string.Format(amountFormat, dataShop.goodsCount.ToDotSeparated());

            // meno is both the color key and the localization key of the featured tag. An empty or
            // null value hides the tag.
            if (!string.IsNullOrEmpty(dataShop.meno))
            {
                _featuredLabel.gameObject.SetActive(true);

                _featuredLabel.color = _colorLibrary.GetAssociatedColor(dataShop.meno);
                _featuredLabel.text = Language.Get(dataShop.meno, "UI");
            }
            else
            {
                _featuredLabel.gameObject.SetActive(false);
            }

            _icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(dataShop.icon);

            // The pay item is resolved once in Init, so Refresh shows the one found then.
            payConfig.SetPay(payItem);
        }

        #endregion

        public void BuyInApp()
        {
            DataManager.Pay(dataShop.goodsId, (UDealPayReason)dataShop.goodsType, dataShop.goodsCount, (isSuc) =>
            {
                if (isSuc)
                {
                    // Only a successful payment whose goodsId equals 1 plays the gem effect; a
                    // failure or any other id does nothing here.
                    int dealPayReason = dataShop.goodsId;
                    if (dealPayReason == 1)
                    {
                        ShowFlyingGems(0);
                    }
                }
            });
        }

        private void ShowFlyingGems(int gemsAmount)
        {
            _uiSystem.Effects.ShowGemsExplosion();
            // After the explosion, the animated gem counter receives the given amount, starting
            // from Vector2.zero.
            _uiSystem.Effects.AddGemsAnimated(gemsAmount, Vector2.zero);
        }
    }
}
