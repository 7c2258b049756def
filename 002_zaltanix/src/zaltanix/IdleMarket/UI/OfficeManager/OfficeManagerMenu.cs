/*
 * Runs a three-page menu whose shared state is CurrentTab. SetTab sets it before the menu is shown
 * and SwitchTab changes it on tab clicks. The show and hide sequences and the per-second handler
 * all read it. Showing or hiding the menu animates the header together with the current page,
 * while switching pages fades only the pages. InitializeInternal initializes and deactivates every
 * page once. Each page is then activated just before it fades in and deactivated when its fade-out
 * ends.
 */
using DG.Tweening;
using UnityEngine;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    /// <summary>
    /// The office manager screen with three pages: the market's stats, the marketing campaigns and
    /// the improvements. One page is on screen at a time.
    /// </summary>
    public class OfficeManagerMenu : MarketMenu
    {
        /// <summary>
        /// ShowTabAnimated and HideTabAnimated treat any value other than Stats and Marketing as
        /// Improvements.
        /// </summary>
        public enum Tab
        {
            Stats,
            Marketing,
            Improvements
        }

        [Inject] private MarketSystem _marketSystem;

        [SerializeField] private CanvasGroup _headerArea;

        [Header("Tab buttons")]
        [SerializeField] private MarketButton _statsTabButton;
        [SerializeField] private MarketButton _marketingTabButton;
        [SerializeField] private MarketButton _improvementsTabButton;

        [Header("Stats")]
        [SerializeField] private CanvasGroup _statsArea;
        [SerializeField] private OfficeManagerStatsSummary _statsSummary;
        [SerializeField] private OfficeManagerStatsProductsList _statsProductsList;

        [Header("Tabs")]
        [SerializeField] private OfficeManagerTab _marketingTab;
        [SerializeField] private OfficeManagerTab _improvementsTab;

        /// <summary>
        /// Keeps its value after the menu is hidden, so showing again without SetTab reopens the
        /// last page.
        /// </summary>
        public Tab CurrentTab { get; private set; }

        /// <summary>
        /// Chooses the page to open with; called before the menu is shown.
        /// </summary>
        public void SetTab(Tab tab)
        {
            CurrentTab = tab;
        }

        protected override void InitializeInternal()
        {
            // Both pages subscribe to server seconds inside OfficeManagerTab.Initialize, so after
            // this call they tick on their own.
            _statsProductsList.Initialize();
            _marketingTab.Initialize();
            _improvementsTab.Initialize();

            // Pages start hidden; showing the menu opens the chosen one.
            _statsArea.gameObject.SetActive(false);
            _marketingTab.gameObject.SetActive(false);
            _improvementsTab.gameObject.SetActive(false);
        }

        protected override Sequence ShowAnimatedInternal(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            // The header fades alone, with no staggered content groups, because the page has its
            // own animation.
            sequence.Append(UIAnimations.ShowMenu(_headerArea, new CanvasGroup[0], duration));
            // Join starts the page animation together with the header fade rather than after it.
            sequence.Join(ShowTabAnimated(CurrentTab, duration));
            return sequence;
        }

        protected override Sequence HideAnimatedInternal(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(UIAnimations.HideMenu(_headerArea, new CanvasGroup[0], duration));
            sequence.Join(HideTabAnimated(CurrentTab, duration));
            return sequence;
        }

        protected override void SubscribeToEventsInternal()
        {
            _statsTabButton.onClick.AddListener(OnStatsTabClicked);
            _marketingTabButton.onClick.AddListener(OnMarketingTabClicked);
            _improvementsTabButton.onClick.AddListener(OnImprovementsTabClicked);
            MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            _statsTabButton.onClick.RemoveListener(OnStatsTabClicked);
            _marketingTabButton.onClick.RemoveListener(OnMarketingTabClicked);
            _improvementsTabButton.onClick.RemoveListener(OnImprovementsTabClicked);
            MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
        }

        private void OnStatsTabClicked() => SwitchTab(Tab.Stats);
        private void OnMarketingTabClicked() => SwitchTab(Tab.Marketing);
        private void OnImprovementsTabClicked() => SwitchTab(Tab.Improvements);

        private void SwitchTab(Tab tab)
        {
            // Clicking the tab already on screen does nothing, so the page is not faded out and
            // back in.
            if (tab == CurrentTab)
                return;

            // The hide is started with the old tab before CurrentTab changes. Its end callback
            // then compares that old tab with the new CurrentTab and deactivates the old page. The
            // returned sequence is not kept.
            HideTabAnimated(CurrentTab, 0.2f);
            CurrentTab = tab;
            ShowTabAnimated(tab, 0.2f);
        }

        /// <summary>
        /// The stats page is redrawn every server second while it is on screen.
        /// </summary>
        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            // Only the stats page needs this handler; the other two pages get their ticks from
            // OfficeManagerTab.
            if (IsVisible && CurrentTab == Tab.Stats)
                _statsSummary.Refresh();
        }

        private Sequence ShowTabAnimated(Tab tab, float duration)
        {
            // The stats page is rebuilt on every show, from the summary and from the current
            // market model. Data that changed while another page was open appears at once.
            if (tab == Tab.Stats)
            {
                _statsArea.gameObject.SetActive(true);
                _statsSummary.Refresh();
                _statsProductsList.Show(_marketSystem.GetModel());
                return UIAnimations.ShowGroupFadeIn(_statsArea, duration);
            }

            // Stats returned above, so Marketing picks the marketing page and any other tab picks
            // the improvements page.
            var page = tab == Tab.Marketing ? _marketingTab : _improvementsTab;
            // The page is activated before its fade starts so the tween plays on an active object.
            page.gameObject.SetActive(true);
            return page.ShowAnimated(duration);
        }

        private Sequence HideTabAnimated(Tab tab, float duration)
        {
            GameObject pageObject;
            Sequence sequence;
            if (tab == Tab.Stats)
            {
                pageObject = _statsArea.gameObject;
                sequence = UIAnimations.HideGroupFadeOut(_statsArea, duration);
            }
            else
            {
                var page = tab == Tab.Marketing ? _marketingTab : _improvementsTab;
                pageObject = page.gameObject;
                sequence = page.HideAnimated(duration);
            }

            // The check happens when the fade ends, not when it starts. Switching Stats to
            // Marketing and back to Stats within 0.2 s leaves CurrentTab at Stats, so the first
            // hide keeps the stats area active. A menu that is no longer visible has its page
            // deactivated even though CurrentTab still names it.
            sequence.AppendCallback(() =>
            {
                // A page shown again during its hide stays on screen.
                if (CurrentTab != tab || !IsVisible)
                    pageObject.SetActive(false);
            });
            return sequence;
        }
    }
}
