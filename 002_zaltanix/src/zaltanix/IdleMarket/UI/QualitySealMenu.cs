/*
 * Offers one in-app item, shown with a research card and a gem amount, that the player can get in
 * two ways: through DataManager.Pay with id 5, or by watching rewarded videos up to a required
 * count. InitializeInternal calls SetData, which fills the labels from the
 * "theme_park_quality_seal" in-app model and from the saved video count. Both routes end in
 * OnPurchaseSuccess. It marks id 5 as bought, refreshes research and market visuals, flies the
 * gems and closes the menu. Card particles start when the show animation ends and are switched off
 * before hiding.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using TMPro;
using UnityEngine;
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
    public class QualitySealMenu : MarketMenu
    {
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private IColorLibrary _colorLibrary;
        [Inject] private MarketGameStaticModel _gameStaticModel;
        [Inject] private InAppSystem _inappSystem;
        [Inject] private NativeInAppSystem _nativeInAppSystem;
        [Inject] private ServerTimeController _serverTimeController;
        [Inject] private UISystem _uiSystem;
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _gameDynamicModel;
        [Inject] private IWarehouse<ISale> _salesWarehouse;
        [Inject] private PremiumResearchController _researchController;
        [Inject] private MarketSystem _marketSystem;

        [SerializeField] private TextMeshProUGUI _titleLabel;
        [SerializeField] private TextMeshProUGUI _bonusLabel;
        [SerializeField] private ParticleSystem[] _cardParticles;

        [SerializeField]
        private EpicResearchView _epicResearchView;
        [SerializeField] private TextMeshProUGUI _gemsLabel;
        [SerializeField][DortanorInspectorLabel("显示价格组件")] private TextMeshProUGUI _priceLabel;

        [SerializeField][DortanorInspectorLabel("购买按钮")] private MarketButton _buyButton;
        [SerializeField][DortanorInspectorLabel("视频按钮")] private MarketButton _videoButton;
        [SerializeField][DortanorInspectorLabel("视频次数")] private TextMeshProUGUI _videoText;

        /// <summary>
        /// Number of successful videos needed to get the item. It is public so it can be set per
        /// instance in the Inspector, and defaults to 5.
        /// </summary>
        [DortanorInspectorLabel("最大视频观看次数")]public int MaxVideoCount = 5;
        /// <summary>
        /// Mirrors the "DOORVIDECOUNT" saved value. ShowVideo loads it and OnVideoClick increments
        /// it.
        /// </summary>
        private int curVideoCount;

        [SerializeField] private CanvasGroup _headerArea;
        [SerializeField] private CanvasGroup _contentArea;

        /// <summary>
        /// Kept after SetData because OnPurchaseSuccess reads the gem amount from it again. It
        /// stays null until SetData runs.
        /// </summary>
        private InAppStaticModel _inAppStaticModel;

        protected override void InitializeInternal()
        {
            base.InitializeInternal();

            SetData();
        }



        public void SetData()
        {
            // Fetched first, because the gems label below and the later purchase reward both read
            // resource index 0 of this model.
            _inAppStaticModel = _gameStaticModel.GetInApp("theme_park_quality_seal");

            _gemsLabel.text = "+" + _inAppStaticModel.GetResourceAmount(0) + " " + Language.Get("gems", "RESOURCES");

            SetResearch();
            Refresh();
            SetPrice();
            ShowVideo();
        }

        private void SetPrice()
        {
            _priceLabel.text = PriceUtil.GetPrice(DataManager.GetPayCount(5));
        }


        private void SetResearch()
        {
            _epicResearchView.RefreshData(_gameStaticModel.GetResearch("QUALITY_SEAL"));
        }


        private void ShowVideo()
        {
            // Defaults to 0 when nothing is saved, so a new player sees "0/5" with the default
            // maximum.
            curVideoCount = SaveDataManager.GetIntData("DOORVIDECOUNT", 0);
            _videoText.text = curVideoCount + "/" + MaxVideoCount;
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
            StopCardParticles();
            // Only element 0 is ever played, so the array needs at least one entry.
            // StopCardParticles first turns every element off.
            _cardParticles[0].gameObject.SetActive(true);
            _cardParticles[0].Play(true);
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2F)
        {
            // Particles are switched off at once, before the hide tween starts, and only return
            // through PlayCardParticles.
            StopCardParticles();
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            // Particles start from OnComplete, so they appear only after the header and content
            // have finished fading in.
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _contentArea }, duration)
                .OnComplete(PlayCardParticles);
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnBuyButtonClick);
            _videoButton.onClick.AddListener(OnVideoClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnBuyButtonClick);
            _videoButton.onClick.RemoveListener(OnVideoClick);
        }

        private void OnBuyButtonClick()
        {
            // The result arrives through OnPurchased, which sends true to the success path and
            // false to the error popup.
            DataManager.Pay(5, UDealPayReason.REWARD_VIDEO, 1, OnPurchased);
        }

        private void OnVideoClick()
        {
            // The callback acts only on success; a failed video leaves the count unchanged.
            VideoUtil.Instance.PlayVideo(VideoType.大门, (success) =>
            {
                if (success)
                {
                    curVideoCount++;
                    // With MaxVideoCount 5 and a saved count of 4, one more video makes 5 and
                    // grants the item through OnPurchaseSuccess. The incremented count is written
                    // to "DOORVIDECOUNT" only in the else branch, while it is still below the
                    // maximum.
                    if (curVideoCount >= MaxVideoCount)
                    {
                        DortanorLog.Log("获得大门");
                        OnPurchaseSuccess();
                    }
                    else
                    {
                        SaveDataManager.SaveData("DOORVIDECOUNT", curVideoCount);
                        ShowVideo();
                    }
                }
            }, true);
        }



        private void OnPurchased(bool isTrue)
        {
            if (isTrue)
            {
                OnPurchaseSuccess();
            }
            else
            {
                OnPurchaseError();
            }
        }

        private void OnPurchaseEnds(zaltanix.coreserver.calls.inapp.CallInApp call)
        {
            // CALL_ERROR shows the error popup and CALL_OK runs the success path. The three other
            // listed results change nothing in the UI.
            switch ((zaltanix.coreserver.calls.CallResult)call.result)
            {
                case zaltanix.coreserver.calls.CallResult.CALL_ERROR:
                    OnPurchaseError();
                    break;

                case zaltanix.coreserver.calls.CallResult.CALL_FAIL_MAX_NUM_REUQUESTS:
                case zaltanix.coreserver.calls.CallResult.CALL_FAIL_MAX_TIME:
                case zaltanix.coreserver.calls.CallResult.CALL_NOT_ASKED:
                    break;

                case zaltanix.coreserver.calls.CallResult.CALL_OK:
                    OnPurchaseSuccess();
                    break;

            }
        }



        private void OnPurchaseSuccess()
        {
            // Marks id 5 as bought before any UI change. The current popup is closed first, and
            // the menu itself is hidden last, after the gem effect starts.
            DataManager.SetCount(5, 1);
            int gems = _inAppStaticModel.GetResourceAmount(0);
            _uiSystem.Popups.HideCurrentPopup();
            _researchController.RefreshAll();
            _marketSystem.RefreshMarketVisuals(true);
            ShowFlyingGems(gems);
            _uiSystem.HideCurrentMenu();
        }

        private void OnPurchaseError()
        {
            // Tagged with the "UI" id so DOTween calls that target that id can reach it. The two
            // 0.1 s intervals space out hiding the current popup and showing the error popup.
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
            // The explosion plays first, then AddGemsAnimated flies the amount from screen point
            // zero.
            _uiSystem.Effects.ShowGemsExplosion();
            _uiSystem.Effects.AddGemsAnimated(gemsAmount, Vector2.zero);
        }
    }
}
