/*
 * Menu that sells a permanent general manager. It runs in one of two modes, chosen by
 * LogControl.Instance.isVideoVersion: a paid buy button, or a video button that adds offline hours
 * saved as seconds. A buy click waits half a second, calls DataManager.Pay with entry 3, and
 * routes the result through OnPurchased to a success or failure sequence. Each time the menu gains
 * focus it refreshes the price and chooses between the buy area and the obtained area from
 * MarketSystem.HasGeneralManager.
 */
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI.Buttons;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using Zaltanix.IdleMarket.Market;
using DG.Tweening;
using zaltanix.inapp;
using zaltanix.coreserver.calls.inapp;
using zaltanix.corebase;

namespace Zaltanix.IdleMarket.UI.GeneralManager
{
    public class GeneralManagerMenu : MarketMenu
    {
        [Inject]
        private InAppSystem _inAppSystem;
        [Inject]
        private MarketGameStaticModel _marketGameStaticModel;
        [Header("Parameters")]
        public string InAppSKU;
        [Header("References")]
        public CanvasGroup _headerArea;
        public CanvasGroup _bodyArea;
        [Header("Buy Area")]
        public CanvasGroup _buyArea;
        [DortanorInspectorLabel("购买按钮")]public MarketButton _buyButton;
        [DortanorInspectorLabel("购买价格")] public TextMeshProUGUI _priceLabel;
        [DortanorInspectorLabel("视频按钮")] public MarketButton _videoButton;
        [Header("Obtained Area")]
        public CanvasGroup _obtainedArea;

        [DortanorInspectorLabel("时间进度框")]
        public Image sliderBar;

        [DortanorInspectorLabel("最大离线时间")]
        public TextMeshProUGUI offloneTimeText;
        [DortanorInspectorLabel("雇佣描述")]
        public TextMeshProUGUI contratarDes;
        /// <summary>
        /// Whole hours of offline time earned through videos, kept between 0 and 10 by
        /// OnVideoBtnClikc and reloaded from saved seconds in ShowVideoPro.
        /// </summary>
        private int curHireCount;
        

        [Inject]
        protected NativeInAppSystem NativeInAppSystem { get; private set; }
        [Inject]
        protected IGameStaticModel GameStaticModel { get; private set; }
        [Inject]
        protected MarketSystem MarketSystem { get; private set; }

        protected override void InitializeInternal()
        {
            DortanorLog.Log("GeneralManagerMenu_InitializeInternal");
        }

        /// <summary>
        /// The mode is set up here and rerun only after a successful video, so the button and text
        /// layout follow isVideoVersion as it stood at those points.
        /// </summary>
        private void Awake()
        {
            ShowVideoPro();
        }

        public override void GetFocus()
        {
            base.GetFocus();
            // Refreshing on every focus keeps the price and the hired state current after
            // purchases made elsewhere.
            RefreshVisuals();
        }

        private void RefreshVisuals()
        {
            // The price comes from DataManager pay entry 3, the same entry OnClickPay buys, and
            // PriceUtil formats it.
            _priceLabel.text = PriceUtil.GetPrice(DataManager.GetPayCount(3));
            var isHired = MarketSystem.HasGeneralManager;
            // Exactly one of the two areas is visible: the buy area while no general manager is
            // hired, the obtained area once one is.
            _buyArea.gameObject.SetActive(!isHired);
            _obtainedArea.gameObject.SetActive(isHired);
        }

        private void ShowVideoPro()
        {
            contratarDes.text = Language.Get(LogControl.Instance.isVideoVersion ? "PERMANENT_UPGRADE_VIDEO" : "PERMANENT_UPGRADE", "UI");
            // The buy and video buttons are mutually exclusive, so the video version offers no
            // paid button.
            _buyButton.gameObject.SetActive(!LogControl.Instance.isVideoVersion);
            _videoButton.gameObject.SetActive(LogControl.Instance.isVideoVersion);//视频广告播放
            if (LogControl.Instance.isVideoVersion)
            {
                // The saved value is in seconds and defaults to 7200. Integer division by 3600
                // gives whole hours, so 7200 reads as 2 and any leftover seconds are dropped.
                curHireCount = SaveDataManager.GetIntData("HIREVIDEOCIUNT", 7200)/3600;
                offloneTimeText.text = curHireCount +"" + Language.Get("UI_HOURS", "UI");
                // The bar fills against the 10-hour cap: 2 hours gives 0.2, 10 hours gives 1.
                sliderBar.fillAmount = (float)curHireCount / 10;
            }
            else
            {
                offloneTimeText.text = Language.Get("UI_10_HOURS", "UI");
            }
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.HideMenu(_headerArea, new CanvasGroup[] { _bodyArea }, duration);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2F)
        {
            return UIAnimations.ShowMenu(_headerArea, new CanvasGroup[] { _bodyArea }, duration);
        }

        protected override void SubscribeToEventsInternal()
        {
            _buyButton.onClick.AddListener(OnBuyButtonClicked);
            _videoButton.onClick.AddListener(OnVideoBtnClikc);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _buyButton.onClick.RemoveListener(OnBuyButtonClicked);
            _videoButton.onClick.RemoveListener(OnVideoBtnClikc);
        }

        private void OnBuyButtonClicked()
        {
           // The sequence is tagged "UI" and starts payment only after a 0.5 second interval.
           Sequence sequence = DOTween.Sequence().SetId("UI");
            sequence.AppendInterval(0.5f);
            sequence.AppendCallback(() =>
            {
                OnClickPay();
            });
            sequence.Play();
        }
        private void OnVideoBtnClikc()
        {
            // At the 10-hour cap no video plays; a tip appears instead.
            if (curHireCount >= 10)
            {
                TipUtil.Show("UI_MAXHIR");
                return;
            }

            VideoUtil.Instance.PlayVideo(VideoType.经理, (success) =>
            {
                if (success)
                {
                    // Each successful video adds 2 hours and is clamped to 10. From 9 the value
                    // becomes 11, then 10, and is saved as 36000 seconds, which reloads as 10.
                    curHireCount += 2;
                    if (curHireCount > 10)
                    {
                        curHireCount = 10;
                    }
                    SaveDataManager.SaveData("HIREVIDEOCIUNT", curHireCount * 3600);
                    // Rerunning ShowVideoPro reloads the saved value and updates the label and the
                    // bar.
                    ShowVideoPro();
                }
            }, true);
        }

        public void OnClickPay()
        {
            // Starts payment for entry 3 with the GENERAL_MANAGER_PAY reason; the bool result goes
            // to OnPurchased.
            DataManager.Pay(3,UDealPayReason.GENERAL_MANAGER_PAY,1, OnPurchased);
        }
        

        private void OnPurchased(bool obj)
        {
            if (obj)
            {
                OnBuySuccess();
            }
            else
            {
                OnBuyFails();
            }
        }

        /// <summary>
        /// Maps a CallInApp result code: 1 runs the success path, 2 runs the failure path, and any
        /// other code does nothing.
        /// </summary>
        private void OnPurchaseEnds(CallInApp call)
        {
            switch (call.result)
            {
                case 1:
                    OnBuySuccess();
                    break;
                case 2:
                    OnBuyFails();
                    break;
                default:
                    break;
            }
        }

        private void OnBuySuccess()
        {
            // On success, closes the current popup and refreshes the market visuals, then after
            // 0.1 seconds leaves through OnBackButtonClicked.
            Sequence buySequence = DOTween.Sequence().SetId("UI");
            buySequence.AppendCallback(()=>
            {
                UiSystem.Popups.HideCurrentPopup();
                MarketSystem.RefreshMarketVisuals(true);
            });
            buySequence.AppendInterval(0.1f);
            buySequence.AppendCallback(() =>
            {
                OnBackButtonClicked();
            });
            buySequence.Play();
        }

        private void OnBuyFails()
        {
            // On failure, closes the current popup, then shows the error popup 0.2 seconds later.
            Sequence buySequence = DOTween.Sequence().SetId("UI");
            buySequence.AppendCallback(()=>
            {
                UiSystem.Popups.HideCurrentPopup();
            });
            buySequence.AppendInterval(0.2f);
            buySequence.AppendCallback(() =>
            {
                UiSystem.Popups.ShowErrorPopup();
            });
            buySequence.Play();
        }
    }
}
