/*
 * Drives the marketing campaign tab. A row of toggle buttons picks a campaign type, the panel
 * shows that type's bonus, duration and cost, and the buy or free button starts it through the
 * injected MarketingSystem. RefreshState is the central step: it chooses the visible start button
 * from the MarketingCampaign tutorial state, then shows either the running campaign or the
 * inactive panel with NEWSPAPER preselected. SelectCampaign keeps SelectedCampaign, the labels and
 * the buy button's required price in step. Toggle indices double as MarketingType values, so the
 * order of _tabButtons must follow the enum.
 */
using DG.Tweening;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Widgets;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

using MarketingType = Zaltanix.IdleMarket.Marketing.MarketingStaticModel.MarketingType;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerMarketingTab : OfficeManagerTab
    {
        /// <summary>
        /// Format for the visitor bonus label; SetStats fills it with the bonus as a percentage.
        /// </summary>
        private const string BONUS_TEMPLATE = "+{0}%";

        [SerializeField]
        private CanvasGroup _contentArea;
        [SerializeField]
        private MarketToggleButton[] _tabButtons;
        /// <summary>
        /// The campaign that the buy and free buttons will start; this class sets it only through
        /// SelectCampaign.
        /// </summary>
        public MarketingType SelectedCampaign { get; set; }

        [SerializeField]
        private GameObject _activeCampaign;
        [SerializeField]
        private GameObject _inactiveCampaign;
        [SerializeField]
        private Slider _timeSlider;
        [SerializeField]
        private GameObject _minSizeSliderObject;
        [SerializeField]
        private TextMeshProUGUI _campaignLabel;
        [SerializeField]
        private TextMeshProUGUI _timerLabel;
        [SerializeField]
        private TextMeshProUGUI _bonusVisitorsLabel;
        [SerializeField]
        private TextMeshProUGUI _durationValueLabel;
        [SerializeField]
        private TextMeshProUGUI _durationUnitLabel;
        [SerializeField]
        private MarketButton _buyCampaignButton;
        [SerializeField]
        private MarketButton _freeCampaignButton;

        [Inject] private MarketingSystem _marketingSystem;
        [Inject] private IMessageBus _messageBus;
        [Inject] private TutorialSystem _tutorialSystem;

        /// <summary>
        /// ButtonPriceReactive from the buy button, looked up lazily in OnSecondElapsed and then
        /// cached.
        /// </summary>
        private ButtonPriceReactive reactivePrice;
        /// <summary>
        /// Local position of the inactive panel, captured at initialization and restored by
        /// SetCampaignInactive after SetCampaignActive has moved the panel aside.
        /// </summary>
        private Vector3 initPos;

        protected override void InitializeInternal()
        {
            DortanorLog.Log("初始化OfficeManagerMarketingTab");
            // The panel is enabled before its position is read. initPos must be captured before
            // RefreshState runs, because RefreshState may call SetCampaignInactive, which restores
            // it.
            _inactiveCampaign.gameObject.SetActive(true);
            initPos = _inactiveCampaign.transform.localPosition;

            foreach (MarketToggleButton tabButton in _tabButtons)
            {
                tabButton.Initialize();
            }
            // Highlights the first toggle. RefreshState then sets SelectedCampaign without
            // changing any toggle visuals.
            _tabButtons[0].Select();
            RefreshState();
        }

        public override Sequence HideAnimated(float duration = 0.2f)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_contentArea.DOFade(0f, duration));
            return sequence;
        }

        public override Sequence ShowAnimated(float duration = 0.2f)
        {
            // Each show resets the toggles so only the first is selected, then RefreshState
            // rereads the campaign state from MarketingSystem.
            for (int i = 0; i < _tabButtons.Length; i++)
            {
                if (i == 0)
                {
                    _tabButtons[i].Select();
                }
                else
                {
                    _tabButtons[i].Deselect();
                }
            }
            RefreshState();
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_contentArea.DOFade(1f, duration));
            return sequence;
        }

        /// <summary>
        /// Listeners are added here and removed in UnSubscribeToEventsInternal with the same method
        /// groups, so the two methods must stay paired.
        /// </summary>
        protected override void SubscribeToEventsInternal()
        {
            foreach (MarketToggleButton tabButton in _tabButtons)
            {
                tabButton.onSelected.AddListener(OnCampaignTogleSelected);
            }
            _buyCampaignButton.onClick.AddListener(OnBuyCampaignClick);
            _freeCampaignButton.onClick.AddListener(OnFreeCampaignClick);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            foreach (MarketToggleButton tabButton in _tabButtons)
            {
                tabButton.onSelected.RemoveListener(OnCampaignTogleSelected);
            }
            _buyCampaignButton.onClick.RemoveListener(OnBuyCampaignClick);
            _freeCampaignButton.onClick.RemoveListener(OnFreeCampaignClick);
        }

        public void SetCampaignActive()
        {
            _activeCampaign.SetActive(true);
            // The inactive panel is pushed to x = 1000 instead of being deactivated;
            // SetCampaignInactive moves it back to initPos.
            _inactiveCampaign.transform.localPosition = new Vector3(1000f, 0f, 0f);
            _minSizeSliderObject.SetActive(true);
        }

        public void SetCampaignInactive()
        {
            _activeCampaign.SetActive(false);
            _inactiveCampaign.transform.localPosition = initPos;
            // Empties the remaining-time slider while no campaign runs.
            SetSlider(0f);
            _minSizeSliderObject.SetActive(false);
        }

        protected override void OnSecondElapsed()
        {
            // Timer and slider update on every call, whether or not a campaign is running. The
            // slider shows the remaining fraction: a progress of 0.3 gives 0.7.
            SetTimer(_marketingSystem.GetMarketingCampaignTimeLeft());
            SetSlider(1f - _marketingSystem.GetMarketingCampaignProgress());
            // The lookup repeats on each call until a ButtonPriceReactive is found; without one,
            // no refresh happens.
            if (reactivePrice == null)
            {
                reactivePrice = _buyCampaignButton.GetComponent<ButtonPriceReactive>();
            }
            if (reactivePrice != null)
            {
                reactivePrice.Refresh();
            }
        }

        private void RefreshState()
        {
            // True once the MarketingCampaign tutorial is completed. When completed, the free
            // button moves to x = 1000 and the buy button is shown. When not completed, the free
            // button sits at the origin and the buy button is hidden.
            bool tutorialPhaseActive = _tutorialSystem.IsCompleted(ETutorial.MarketingCampaign);
            _freeCampaignButton.gameObject.SetActive(true);
            _freeCampaignButton.transform.localPosition = !tutorialPhaseActive ? Vector3.zero : new Vector3(1000f, 0f, 0f);
            _buyCampaignButton.gameObject.SetActive(tutorialPhaseActive);
            // A running campaign selects its own type so the labels and price match it; otherwise
            // NEWSPAPER is shown by default.
            if (_marketingSystem.IsCampaignActive)
            {
                MarketingStaticModel model = _marketingSystem.GetActiveMarketingModel();
                SetCampaignActive();
                SelectCampaign(model.id);
            }
            else
            {
                SetCampaignInactive();
                SelectCampaign(MarketingType.NEWSPAPER);
            }
        }

        private void OnCampaignTogleSelected(MarketToggleButton toggle)
        {
            // The toggle's array index is cast straight to MarketingType; a toggle that is not in
            // _tabButtons gives -1.
            MarketingType marketingType = (MarketingType)IndexOf(toggle);
            // Reselecting the current campaign does nothing. RadioTabSelectedEvent is sent only
            // when the selection switches to RADIO.
            if (marketingType != SelectedCampaign)
            {
                if (marketingType == MarketingType.RADIO)
                {
                    _messageBus.Notify(new RadioTabSelectedEvent());
                }
                SelectCampaign(marketingType);
            }
        }

        private void OnBuyCampaignClick()
        {
            // Both start handlers call RefreshState right away, so the panel reflects whatever
            // MarketingSystem reports after the start call.
            _marketingSystem.StartMarketingCampaign(SelectedCampaign);
            RefreshState();
        }

        private void OnFreeCampaignClick()
        {
            _marketingSystem.StartFreeMarketingCampaign(SelectedCampaign);
            RefreshState();
        }

        private void SetTimer(int timestamp)
        {
            _timerLabel.text = timestamp.ToShortReadableTime();
        }

        private void SetSlider(float progress)
        {
            _timeSlider.value = progress;
        }

        private void SelectCampaign(MarketingType campaignType)
        {
            SelectedCampaign = campaignType;
            // The localization key is built from the enum name in the "UI" category; for example,
            // NEWSPAPER gives UI_NEWSPAPER_CAMPAIGN.
            _campaignLabel.text = Language.Get("UI_" + campaignType + "_CAMPAIGN", "UI");
            MarketingStaticModel model = _marketingSystem.GetMarketingCampaignModel(campaignType);
            SetStats(model.extra_people, model.duration);
            // Writes the cost into the buy button's ButtonPriceReactive and refreshes it at once,
            // rather than waiting for OnSecondElapsed.
            _buyCampaignButton.GetComponent<ButtonPriceReactive>().requiredPrice = _marketingSystem.GetCampaignCost(campaignType);
            _buyCampaignButton.GetComponent<ButtonPriceReactive>().Refresh();
        }

        private void SetStats(float bonusVisitors, int durationInSec)
        {
            // bonusVisitors is a fraction: 0.25 becomes +25%.
            _bonusVisitorsLabel.text = string.Format(BONUS_TEMPLATE, bonusVisitors * 100f);
            // Durations above two hours show in whole hours, shorter ones in whole minutes.
            // Integer division truncates: 9000 s shows 2 hours, while exactly 7200 s shows 120
            // minutes.
            if (durationInSec > 7200)
            {
                _durationValueLabel.text = (durationInSec / 3600).ToString();
                _durationUnitLabel.text = Language.Get("UI_HOURS", "UI");
            }
            else
            {
                _durationValueLabel.text = (durationInSec / 60).ToString();
                _durationUnitLabel.text = Language.Get("UI_MINUTES", "UI");
            }
        }

        protected int IndexOf(MarketToggleButton tabButton)
        {
            for (int i = 0; i < _tabButtons.Length; i++)
            {
                if (_tabButtons[i] == tabButton)
                {
                    return i;
                }
            }
            // Returned when the toggle is not one of _tabButtons.
            return -1;
        }
    }
}
