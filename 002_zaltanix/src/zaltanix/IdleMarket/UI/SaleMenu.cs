/*
 * Presents one time-limited sale built from three models: the sale dynamic model passed to
 * SetSale, its sale info static model, and the in-app static model the sale names. SetSale must
 * run first. SetData stops with a logged error when any model is missing, and leaves the remaining
 * labels as they were. Buying takes a research snapshot, shows a waiting popup and asks
 * SalesSystem to purchase. On success the sale is removed from the player model and warehouse, the
 * gacha opening plays the returned prizes, and when it ends the main menu returns and the gems fly
 * in. Failures hide the popup and show an error after short delays.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Zenject;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.IdleMarket.UI.Sales;
using Zaltanix.IdleMarket.Gacha;
using UnityEngine.UI;
using zaltanix.inapp;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using zaltanix.coreserver.controllers;

namespace Zaltanix.IdleMarket.UI
{
    public class SaleMenu : MarketMenu
    {
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private MarketGameStaticModel _gameStaticModel;
        [Inject] private SalesSystem _salesSystem;
        [Inject] private NativeInAppSystem _nativeInAppSystem;
        [Inject] private ServerTimeController _serverTimeController;
        [Inject] private UISystem _uiSystem;
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _gameDynamicModel;
        [Inject] private IWarehouse<ISale> _salesWarehouse;
        [Inject] private PremiumResearchController _researchController;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private GameplaySystem _gameplaySystem;

        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _bonusLabel;
        [SerializeField] private ParticleSystem[] _cardParticles;
        [SerializeField] private Image _saleIcon;
        [SerializeField] private TextMeshProUGUI _gemsLabel;
        [SerializeField] private TextMeshProUGUI _timerLabel;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private MarketButton _buyButton;
        [SerializeField] private Image _gachaIcon;
        [SerializeField] private EpicResearchTypeWidget[] _researchAmountWidgets;
        [SerializeField] private TextMeshProUGUI _titleGachaLabel;
        [SerializeField] private TextMeshProUGUI _spinLabel;

        /// <summary>
        /// Set only by SetSale. Refresh skips the timer while it is null.
        /// </summary>
        private Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel _saleDynamicModel;
        private SaleInfoStaticModel _saleInfoStaticModel;
        /// <summary>
        /// Read again after purchase for the gem amount, so it must stay set until OnGachaFinished.
        /// </summary>
        private InAppStaticModel _inAppStaticModel;
        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;



        public void SetSale(Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel newSaleDynamicModel)
        {
            _saleDynamicModel = newSaleDynamicModel;
            SetData();
        }


        protected void SetData()
        {
            // Each check returns early, so a missing model skips all later steps, including the
            // gacha, refresh and price.
            if (_saleDynamicModel == null)
            {
                Debug.LogError("Sale dynamic model is null. We shouldn't enter sale menu");
                return;
            }

            _saleInfoStaticModel = _gameStaticModel.GetSaleInfo(_saleDynamicModel.id);
            if (_saleInfoStaticModel == null)
            {
                Debug.LogError("Sale info static model is null. We shouldn't enter sale menu");
                return;
            }

            _inAppStaticModel = _gameStaticModel.GetInApp(_saleDynamicModel.in_app);
            if (_inAppStaticModel == null)
            {
                Debug.LogError("In app static model is null. We shouldn't enter sale menu");
                return;
            }

            _titleLabel.text = Language.Get("UI_SALE_TITLE_" + _saleInfoStaticModel.popup_color, "UI");
            // The theme is the popup color shifted by one: popup_color 0 gives theme value 1, and
            // popup_color 2 gives 3.
            _theme = (EMenuTheme)(_saleInfoStaticModel.popup_color + 1);

            _gemsLabel.text = "+" + _inAppStaticModel.GetResourceAmount(0) + " " + Language.Get("gems", "RESOURCES");
            _saleIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_saleInfoStaticModel.illustration, false, CleanType.NONE);

            string bonusText = Language.Get("UI_VALUE", "UI");
            // UI_VALUE is a format string whose placeholder receives x_value.
            _bonusLabel.text = string.Format(bonusText, _saleInfoStaticModel.x_value);

            SetGacha();
            Refresh();
            SetPrice();
        }

        private void SetPrice()
        {
            NativeInApp nativeInApp = null;
            // The store entry is looked up by the in-app sku among the native in-apps.
            bool foundInApp = _nativeInAppSystem.nativeInApps.TryGetValue(_inAppStaticModel.sku, out nativeInApp);
            string price;
            if (foundInApp)
            {
                // With a store entry, its price text is used unless priceValue is 0. In that case
                // the pseudo price is shown with "$" appended, so 4.99 becomes "4.99$".
                price = nativeInApp.priceValue != 0 ?
                    nativeInApp.price :
                    _inAppStaticModel.pseudoprice + "$";
            }
            else
            {
                // Without a store entry, a nonzero pseudo price is shown with "$", and a zero one
                // shows "-".
                price = _inAppStaticModel.pseudoprice != 0 ?
                    _inAppStaticModel.pseudoprice + "$" :
                    "-";
            }

            _priceLabel.text = price;
        }


        private void SetGacha()
        {
            if (_saleInfoStaticModel == null)
                return;

            // The title key uses gacha_index as is, while the sprite name below adds one. Index 0
            // gives "UI_GACHA_TITLE_0" and "illustration_gacha_1".
            string gachaTitle = Language.Get("UI_GACHA_TITLE_" + _saleInfoStaticModel.gacha_index, "UI");
            _titleGachaLabel.text = gachaTitle;

            string spinText = Language.Get("UI_SPIN", "UI");
            // The spin label always shows a count of 1.
            _spinLabel.text = string.Format(spinText, 1);

            string spriteName = "illustration_gacha_" + (_saleInfoStaticModel.gacha_index+1);
            _gachaIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(spriteName, false, CleanType.NONE);

            // Widget i shows card_amounts[i]. It is hidden when the array is shorter than i + 1 or
            // the amount is not positive. For card_amounts {3, 0} and three widgets, only widget 0
            // is shown.
            for (int i = 0; i < _researchAmountWidgets.Length; i++)
            {
                if (_saleInfoStaticModel.card_amounts.Length <= i ||
                    _saleInfoStaticModel.card_amounts[i] <= 0)
                {
                    _researchAmountWidgets[i].gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    _researchAmountWidgets[i].gameObject.SetActive(true);
                    int value = _saleInfoStaticModel.card_amounts[i];
                    _researchAmountWidgets[i].SetValues(i, value);
                }
            }
        }

        private void StopCardParticles()
        {
            foreach (var particle in _cardParticles)
            {
                particle.gameObject.SetActive(false);
            }
        }

        private void PlayCardParticles()
        {
            // Nothing plays until SetData has loaded the sale info.
            if (_saleInfoStaticModel != null)
            {
                // Clamping keeps the index inside the array. With three particle systems,
                // popup_color 5 plays index 2 and a negative color plays index 0.
                int color = Mathf.Clamp(_saleInfoStaticModel.popup_color, 0, _cardParticles.Length - 1);
                StopCardParticles();
                _cardParticles[color].gameObject.SetActive(true);
                _cardParticles[color].Play(true);
            }
        }

        protected override void Refresh()
        {
            base.Refresh();

            if (_saleDynamicModel != null)
            {
                string timerText = Language.Get("UI_EXPIRES_IN", "UI");
                // Remaining time is the sale's end time minus the server timestamp. It is
                // formatted with at most three units and placed into UI_EXPIRES_IN.
                _timerLabel.text = string.Format(timerText, (_saleDynamicModel.end_time - _serverTimeController.GetServerTimestamp()).ToShortReadableTime(maxUnits: 3));
            }
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2F)
        {
            StopCardParticles();
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration)
                .OnComplete(PlayCardParticles);
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnBuyButtonClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnBuyButtonClick);
        }

        private void OnBuyButtonClick()
        {
            // Without a loaded in-app model, the click does nothing.
            if (_inAppStaticModel != null)
            {
                // The research snapshot is taken before the request is sent. The waiting popup
                // stays until OnPurchaseSuccess or OnPurchaseError hides it.
                _marketSystem.researchesBackup.TakeSnapshot();
                _uiSystem.Popups.ShowWaitingServerResponsePopup();
                _salesSystem.Purchase(_saleDynamicModel.id, OnPurchaseSuccess, OnPurchaseError);
            }
        }

        private void OnPurchaseSuccess(CallPurchaseSale call)
        {
            _uiSystem.Popups.HideCurrentPopup();
            // The sale is dropped by the same id from both the player model and the sales
            // warehouse. This happens before visuals refresh and the gacha starts with the
            // server's prizes.
            _gameDynamicModel.RemoveSale(_saleDynamicModel.id);
            _salesWarehouse.Unregister(_saleDynamicModel.id);
            _researchController.RefreshAll();
            _marketSystem.RefreshMarketVisuals(true);
            LaunchGacha(call.prizes);
        }

        private void LaunchGacha(zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes)
        {
            // gacha_index is cast straight to EGachaMachine, so its values must match that enum's
            // members.
            EGachaMachine gachaMachine = (EGachaMachine)_saleInfoStaticModel.gacha_index;
            _gameplaySystem.ShowGachaOpeningAnimation(prizes, gachaMachine, null, OnGachaFinished);
        }

        private void OnGachaFinished()
        {
            // Gems are added only after the gacha animation ends, once the main menu is shown
            // again.
            int gems = _inAppStaticModel.GetResourceAmount(0);
            _uiSystem.ShowMainMenu();
            ShowFlyingGems(gems);
        }

        private void OnPurchaseError()
        {
            // Tagged "UI". It waits 0.1 s, hides the waiting popup, waits another 0.1 s and then
            // shows the error popup.
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() =>
            {
                _uiSystem.Popups.HideCurrentPopup();
            });
            sequence.AppendInterval(0.1f);
            sequence.AppendCallback(() =>
            {
                _uiSystem.Popups.ShowErrorPopup();
            });
            sequence.Play();
        }


        private void ShowFlyingGems(int gemsAmount)
        {
            // The explosion plays first, then the gem amount is added with a fly-in from screen
            // point zero.
            _uiSystem.Effects.ShowGemsExplosion();
            _uiSystem.Effects.AddGemsAnimated(gemsAmount, Vector2.zero);
        }


    }
}
