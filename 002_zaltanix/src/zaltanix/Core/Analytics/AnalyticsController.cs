/*
 * Fans every analytics call out to the three injected service providers and the editor provider,
 * so callers work with one IAnalyticsProvider instead of four. Initialize sets up each provider
 * and subscribes to the message bus so that returning from background resumes analytics. SendEvent
 * routes by event type: milestone events pass a one-time guard and then go to all three services,
 * design events go only to GameAnalytics, and any other event goes to all three services. Results
 * are combined with logical AND. The editor provider receives lifecycle, user id and currency
 * calls, but SendEvent never passes it events.
 */
using Game.Scripts.Events;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class AnalyticsController : IAnalyticsProvider
    {
        [Inject] public GameAnalyticsProvider GameAnalytics { get; private set; }
        [Inject] public FacebookAnalyticsProvider FacebookAnalytics { get; private set; }
        [Inject] public AppsFlyerAnalyticsProvider AppsFlyerAnalytics { get; private set; }

        [Inject] protected IMessageBus MessageBus { get; private set; }
        [Inject] private EditorAnalyticsProvider _editorAnalyticsProvider;
        [Inject] private AnalyticsSettings _analyticsSettings;

        /// <summary>
        /// Virtual, so a subclass may override it; an override that skips the base call leaves the
        /// providers uninitialized and the bus handlers unsubscribed.
        /// </summary>
        public virtual void Initialize()
        {
            GameAnalytics.Initialize();
            FacebookAnalytics.Initialize();
            AppsFlyerAnalytics.Initialize();

            _editorAnalyticsProvider.Initialize();

            // The return-from-background handler calls Resume, which is virtual, so a subclass
            // override of Resume also runs on this path.
            MessageBus.Subscribe<GameReturnsFromBackgroundEvent>(OnGameReturnsFromBackground);
            MessageBus.Subscribe<GameGoesToBackgroundEvent>(OnGameGoesToBackground);
        }

        public void SetUserId(string userId)
        {
            GameAnalytics.SetUserId(userId);
            FacebookAnalytics.SetUserId(userId);
            AppsFlyerAnalytics.SetUserId(userId);

            _editorAnalyticsProvider.SetUserId(userId);
        }

        public void SetCurrencyCode (string currencyCode)
        {
            GameAnalytics.SetCurrencyCode(currencyCode);
            FacebookAnalytics.SetCurrencyCode(currencyCode);
            AppsFlyerAnalytics.SetCurrencyCode(currencyCode);

            _editorAnalyticsProvider.SetCurrencyCode(currencyCode);
        }

        public void Pause()
        {
            Debug.Log("#Analytics# Pausing analytics while the game is on the background.");

            GameAnalytics.Pause();
            FacebookAnalytics.Pause();
            AppsFlyerAnalytics.Pause();

            _editorAnalyticsProvider.Pause();
        }

        public virtual void Resume()
        {
            Debug.Log("#Analytics# Resuming analytics after coming from background.");

            GameAnalytics.Resume();
            FacebookAnalytics.Resume();
            AppsFlyerAnalytics.Resume();

            _editorAnalyticsProvider.Resume();
        }

        /// <summary>
        /// Both branches overwrite the initial true. Because &amp;= does not short-circuit, every
        /// service is still called after an earlier one fails. Example: GameAnalytics returns true
        /// and Facebook returns false, so isSuccess becomes false, but AppsFlyer still receives the
        /// event.
        /// </summary>
        public virtual bool SendEvent(IEvent analyticsEvent)
        {
            bool isSuccess = true;
            // The is test also matches subclasses of MilestoneEvent, so the as cast below cannot
            // yield null.
            if (analyticsEvent is Events.MilestoneEvent )
            {
                isSuccess = TrySendMilestoneEvent(analyticsEvent as Events.MilestoneEvent);
            }
            else
            {
                isSuccess = GameAnalytics.SendEvent(analyticsEvent);

                // The design events should not be sent to Facebook or AppsFlyer.
                if (!(analyticsEvent is DesignEvent))
                {
                    isSuccess &= FacebookAnalytics.SendEvent(analyticsEvent);
                    isSuccess &= AppsFlyerAnalytics.SendEvent(analyticsEvent);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// The guard lives on the event object itself. After one send, HasBeenSentBefore is set, so
        /// passing the same instance again logs a warning, sends nothing and makes SendEvent return
        /// false.
        /// </summary>
        private bool TrySendMilestoneEvent(Events.MilestoneEvent milestoneEvent)
        {
            if (milestoneEvent.HasBeenSentBefore)
            {
                Debug.LogWarning($"#Analytics# Milestones analytic {milestoneEvent.id} has been sent before. Ignoring send operation.");
                return false;
            }

            bool isSuccess = true;

            // Each service is called in turn even when an earlier one reports failure, because &=
            // evaluates both sides.
            isSuccess &= GameAnalytics.SendEvent(milestoneEvent);
            isSuccess &= FacebookAnalytics.SendEvent(milestoneEvent);
            isSuccess &= AppsFlyerAnalytics.SendEvent(milestoneEvent);

            // The flag is set after the three sends regardless of their individual results.
            milestoneEvent.HasBeenSentBefore = true;
            return true;
        }

        /// <summary>
        /// Skips the routing in SendEvent, including the milestone guard and the design-event
        /// filter, and goes straight to Facebook.
        /// </summary>
        public bool SendEventToFacebook(IEvent analyticsEvent)
        {
            return FacebookAnalytics.SendEvent(analyticsEvent);
        }

        /// <summary>
        /// Same direct path as SendEventToFacebook, but to AppsFlyer only.
        /// </summary>
        public bool SendEventToAppsFlyer(IEvent analyticsEvent)
        {
            return AppsFlyerAnalytics.SendEvent(analyticsEvent);
        }

        private void OnGameReturnsFromBackground(IMessageBusEvent eventData)
        {
            Resume();
        }

        private void OnGameGoesToBackground(IMessageBusEvent eventData)
        {
        }
    }
}
