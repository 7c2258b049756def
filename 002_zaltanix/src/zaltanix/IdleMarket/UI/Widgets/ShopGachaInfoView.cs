/*
 * Popup for one gacha spin offer. Show stores the spin model and shop entry, fills the title,
 * description, price, panel sprite and per-rarity widgets, and shows the matching machine on the
 * gacha camera. It then slides the content up from below the screen while fading in. Buying takes
 * a research snapshot, locks input and launches the spin. Success sends two analytics events,
 * closes the popup and plays the opening animation, whose end opens the shop menu and unlocks
 * input. Failure unlocks input and closes the popup. Tapping the background slides the panel away
 * and calls HideInmediatly, which also hides the camera view.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using zaltanix.gacha;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.IdleMarket.Gacha;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;
using UTools;
using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class ShopGachaInfoView : MonoBehaviour
    {
        [Inject] private GachaShopCamera _gachaShopCamera;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private GachaSpinSystem _gachaSystem;
        [Inject] private UISystem _uiSystem;
        [Inject] private GameplaySystem _gameplaySystem;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private UserController _userController;
        [Inject] private AudioSystem _audioSystem;
        [Inject] private TutorialSystem _tutorialSystem;
        [Inject] private IAnalyticsProvider _analytics;
        
        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _descLabel;
        [SerializeField] private TextMeshProUGUI _priceLabel;
        [SerializeField] private Image _panelImage;
        [SerializeField] private EpicResearchTypeWidget[] _researchAmountWidgets;
        [SerializeField] private MarketButton _purchaseButton;
        [SerializeField] private UnityEngine.UI.Button _backgroundButton;
        [SerializeField] private CanvasGroup _canvas;
        [SerializeField] private RectTransform _content;

        
        /// <summary>
        /// Spin model of the open offer; set by Show and read again by the purchase callbacks.
        /// </summary>
        private zaltanix.corebase.GachaSpinStaticModel _gachaSpinModel;
        /// <summary>
        /// Shop entry whose goodsCount is the displayed price; when it is null, the price label and
        /// button keep their previous state.
        /// </summary>
        private UDataShop _udataShop;


        public void Show(GachaSpinStaticModel gachaSpinModel, float duration, UDataShop udataShop)
        {
            _audioSystem.Play("machine_appears_popup", AudioSystem.ECategory.UI);
            
            _gachaSpinModel = gachaSpinModel;
            _udataShop = udataShop;
            // SetData runs after _udataShop is assigned because it reads that field for the price.
            SetData(gachaSpinModel);

            gameObject.SetActive(true);
            // Zero-duration tweens snap the start state (content a full screen height down and
            // transparent) before the animated sequence runs.
            _content.DOLocalMoveY(-Screen.height, 0);
            _canvas.DOFade(0, 0);

            Sequence animation = DOTween.Sequence();

            EGachaMachine visualIndex = (EGachaMachine)gachaSpinModel.visual_index;
            _gachaShopCamera.Show(visualIndex);
            
            animation.Append(_canvas.DOFade(1, duration));
            // Join runs the slide alongside the fade. -305 is the resting local Y of the content,
            // and Hide starts from the same value.
            animation.Join(_content.DOLocalMoveY(-305, duration));
            animation.Play();
        }

        public void HideInmediatly()
        {
            _gachaShopCamera.Hide();
            gameObject.SetActive(false);
        }

        public void Hide(float duration = 0.2f)
        {
            // Snapping to the shown state first means a hide begun mid-show restarts from the rest
            // position instead of wherever the content was.
            _canvas.DOFade(1, 0);
            _content.DOLocalMoveY(-305, 0);

            Sequence animation = DOTween.Sequence();
            animation.Append(_canvas.DOFade(0, duration));
            animation.Join(_content.DOLocalMoveY(-(Screen.height), duration));
            animation.AppendCallback(() => { HideInmediatly(); });
            animation.Play();
        }

        private void OnPurchaseButtonClick()
        {
            if (_gachaSpinModel != null)
            {
                // The research snapshot is taken before the spin launches. Input then stays locked
                // until the failure callback or the end of the opening animation unlocks it.
                BackupResearches();
                _tutorialSystem.LockInput("NothingWillBeClicked");
                _gachaSystem.LaunchSpin(_gachaSpinModel.id, OnGachaPurchaseSuccess, OnGachaPurchaseFailed);
            }
        }

        private void OnGachaPurchaseSuccess(GachaPrizesModel[] prizes)
        {
            // The spin's amount is reported as the gems spent, with its id as the analytics item.
            SendGemsSpentAnalytic(_gachaSpinModel.id, _gachaSpinModel.amount);
            SendSpinAnalytic(_gachaSpinModel.id);
            // The popup closes before the opening animation starts, and input remains locked until
            // OnGachaOpeningAnimationFinished.
            _uiSystem.Popups.HideCurrentPopup();
            EGachaMachine machine = (EGachaMachine)_gachaSpinModel.visual_index;
            _gameplaySystem.ShowGachaOpeningAnimation(prizes, machine, OnGachaOpeningAnimationFinished);
        }

        private void OnGachaPurchaseFailed(int errorCode)
        {
            _tutorialSystem.UnlockInput();
            _uiSystem.Popups.HideCurrentPopup();
        }

        private void OnGachaOpeningAnimationFinished()
        {
            _uiSystem.ShowShopMenu(false);
            _tutorialSystem.UnlockInput();
        }

        private void BackupResearches()
        {
            _marketSystem.researchesBackup.TakeSnapshot();
        }

        private void SetButtonPrice(int amount)
        {
            _priceLabel.text = amount.ToDotSeparated();

            // The button is enabled only when DataManager.GetCount(1) reaches the price. For
            // example, with a price of 50, a count of 50 enables it, while a count of 49 disables
            // it and whitens the label.
            if (DataManager.GetCount(1) >= amount)
            {
                _purchaseButton.interactable = true;
                _priceLabel.color = _colorLibrary.GetAssociatedColor("PriceLabelPremium");
            }
            else
            {
                _purchaseButton.interactable = false;
                _priceLabel.color = Color.white;
            }
        }


        private void SetData(GachaSpinStaticModel gachaSpinModel)
        {
            // visual_index selects both the localized title key and the panel sprite. The sprite
            // name is one-based, so index 0 loads tab_gacha_1.
            string gachaTitle = Language.Get($"UI_GACHA_TITLE_{gachaSpinModel.visual_index}", "UI");
            _titleLabel.text = gachaTitle;

            if (_udataShop != null)
            {
                SetButtonPrice(_udataShop.goodsCount);
            }
            
            string descriptionFormat = Language.Get("UI_GACHA_DESC", "UI");
            _descLabel.text = string.Format(descriptionFormat, gachaTitle);

            _panelImage.sprite =
                _assetProvider.ProvideResourceByName<Sprite>($"tab_gacha_{gachaSpinModel.visual_index + 1}");

            SetAmountValues(gachaSpinModel);
            SetHandlers();
        }

        private void SetHandlers()
        {
            // Handlers are replaced rather than added, since Show may run many times on the same
            // instance.
            _purchaseButton.onClick.RemoveAllListeners();
            _purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
            
            _backgroundButton.onClick.RemoveAllListeners();
            _backgroundButton.onClick.AddListener(() =>
            {
                Hide(0.2f);
            });
        }

        private void SetAmountValues(GachaSpinStaticModel gachaSpinModel)
        {
            for (int i = 0; i < _researchAmountWidgets.Length; i++)
            {
                // Widget i shows rarity i. Widgets beyond the model's array, or with a zero or
                // negative amount, are hidden; for example, amounts {3, 0} over three widgets show
                // only the first.
                if (gachaSpinModel.amount_by_rarity.Length <= i || gachaSpinModel.amount_by_rarity[i] <= 0)
                {
                    _researchAmountWidgets[i].gameObject.SetActive(false);
                    continue;
                }

                _researchAmountWidgets[i].gameObject.SetActive(true);

                int amountByRarity = gachaSpinModel.amount_by_rarity[i];
                _researchAmountWidgets[i].SetValues(i, amountByRarity);
            }
        }

        private void SendGemsSpentAnalytic(string spinID, int gemsAmount)
        {
            ResourceEvent evt = new ResourceEvent(
                ResourceEvent.EType.Substraction,
                "SPIN",
                spinID,
                gemsAmount,
                "gems");
            _analytics.SendEvent(evt);
        }

        private void SendSpinAnalytic(string spinID)
        {
            DesignEvent evt = new DesignEvent(
                "SpinPurchased",
                new Dictionary<string, string>(),
                new string[] { spinID });
            _analytics.SendEvent(evt);
        }
    }
}
