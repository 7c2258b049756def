/*
 * Implements the IAnalyticsProvider contract for AppsFlyer. The constructor stores the injected
 * AppsFlyer settings, the shared analytics settings and the static game model. Initialize runs
 * only the Android setup, and SendEvent dispatches each event to a per-type handler chosen by
 * testing its runtime type in a fixed order. SendEvent returns true on every path shown, so when
 * AnalyticsController ANDs provider results, this provider never turns a success into a failure.
 * SetUserId, SetCurrencyCode, Pause and Resume have empty bodies, so calls forwarded by
 * AnalyticsController change nothing here.
 */
using Zaltanix.Analytics.Settings;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;
using zaltanix.corebase;
using zaltanix.resources;


namespace Zaltanix.Core.Analytics
{
    public class AppsFlyerAnalyticsProvider : IAnalyticsProvider
    {
        protected AppsFlyerSettings AppsFlyerSettings { get; private set; }
        protected AnalyticsSettings AnalyticsSettings { get; private set; }
        protected IGameStaticModel GameStaticModel { get; private set; }

        /// <summary>
        /// All three dependencies come from the container; the installer binds AppsFlyerSettings
        /// from an inspector field and AnalyticsSettings from an asset chosen at bind time.
        /// </summary>
        public AppsFlyerAnalyticsProvider(AppsFlyerSettings appsFlyerSettings,
                                          AnalyticsSettings analyticsSettings,
                                          IGameStaticModel gameStaticModel)
        {
            AppsFlyerSettings = appsFlyerSettings;
            AnalyticsSettings = analyticsSettings;
            GameStaticModel = gameStaticModel;
        }

        /// <summary>
        /// SetupAndroid carries a Conditional attribute, so on builds without UNITY_ANDROID this
        /// call is dropped and Initialize does nothing.
        /// </summary>
        public void Initialize()
        {
            SetupAndroid();
        }

        /// <summary>
        /// Calls to a method with this attribute are omitted unless DEVELOPMENT_BUILD is defined at
        /// the call site, so its body only ever runs in development builds.
        /// </summary>
        [Conditional("DEVELOPMENT_BUILD")]
        private void SetupDebug()
        {
            Debug.Log("#AppsFlyer# Enabling debug for AppsFlyer.");
        }

        /// <summary>
        /// Follows the same conditional rule, keyed on UNITY_ANDROID; it currently only logs two
        /// messages.
        /// </summary>
        [Conditional("UNITY_ANDROID")]
        private void SetupAndroid()
        {
            Debug.Log("#AppsFlyer# Initializing for Android.");
            Debug.Log("#AppsFlyer# Initialization done.");
        }

        /// <summary>
        /// Follows the same conditional rule, keyed on UNITY_IOS.
        /// </summary>
        [Conditional("UNITY_IOS")]
        private void SetupiOS()
        {
            DortanorLog.Log(new object[] { "#AppsFlyer# Initializing for iOS." });
            DortanorLog.Log(new object[] { "#AppsFlyer# Initialization done." });
        }

        public void SetUserId(string userId)
        {
        }

        public void SetCurrencyCode(string currencyCode)
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        /// <summary>
        /// The enabled check comes before any type test, so with analytics switched off every
        /// event, known or not, returns true without reaching a handler.
        /// </summary>
        public bool SendEvent(IEvent analyticsEvent)
        {
            // Return success if analytics is disabled completely.
            if (!AnalyticsSettings.areAnalyticsEnabled)
            {
                return true;
            }

            // The first branch whose type matches wins, so an event class derived from one of
            // these types is handled by the earliest branch that accepts it.
            if (analyticsEvent is BusinessEvent)
            {
                return SendBusinessEvent(analyticsEvent as BusinessEvent);
            }
            else if (analyticsEvent is DesignEvent)
            {
                return SendDesignEvent(analyticsEvent as DesignEvent);
            }
            else if (analyticsEvent is ResourceEvent)
            {
                return SendResourceEvent(analyticsEvent as ResourceEvent);
            }
            else if (analyticsEvent is LevelAchievedEvent)
            {
                return SendLevelAchievedEvent(analyticsEvent as LevelAchievedEvent);
            }
            else if (analyticsEvent is CompleteRegistrationEvent)
            {
                return SendCompleteRegistrationEvent(analyticsEvent as CompleteRegistrationEvent);
            }
            else if (analyticsEvent is TutorialCompletionEvent)
            {
                return SendTutorialCompletionEvent(analyticsEvent as TutorialCompletionEvent);
            }
            else if (analyticsEvent is CheckoutInitiatedEvent)
            {
                SendCheckoutInitiatedEvent(analyticsEvent as CheckoutInitiatedEvent);
            }
            else if (analyticsEvent is RateEvent)
            {
                return SendRateEvent(analyticsEvent as RateEvent);
            }
            else if (analyticsEvent is AchievementUnlockedEvent)
            {
                return SendAchievementUnlockedEvent(analyticsEvent as AchievementUnlockedEvent);
            }
            else if (analyticsEvent is SocialShareEvent)
            {
                return SendSocialShareEvent(analyticsEvent as SocialShareEvent);
            }
            else if (analyticsEvent is SocialInviteEvent)
            {
                return SendSocialInviteEvent(analyticsEvent as SocialInviteEvent);
            }
            else if (analyticsEvent is LoginEvent)
            {
                return SendLoginEvent(analyticsEvent as LoginEvent);
            }
            else if (analyticsEvent is OpenedFromPushNotificationEvent)
            {
                return SendOpenedFromPushNotificationEvent(analyticsEvent as OpenedFromPushNotificationEvent);
            }
            else if (analyticsEvent is Zaltanix.Core.Analytics.Events.MilestoneEvent)
            {
                return SendMilestoneEvent(analyticsEvent as Zaltanix.Core.Analytics.Events.MilestoneEvent);
            }

            // Event types not listed above reach this line and are reported as sent.
            return true;
        }

        bool SendMilestoneEvent(Events.MilestoneEvent milestoneEvent)
        {
            return true;
        }

        bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            return true;
        }

        bool SendDesignEvent(DesignEvent designEvent)
        {
            return true;
        }

        bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            ResourceStaticModel resourceStaticModel = GameStaticModel.GetResource(resourceEvent.ResourceType);
            return true;
        }

        bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            return true;
        }

        bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            Dictionary<string, string> analyticsData = new Dictionary<string, string>();
            return true;
        }

        bool SendTutorialCompletionEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            return true;
        }

        bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            return true;
        }

        bool SendRateEvent(RateEvent rateEvent)
        {
            return true;
        }

        bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            return true;
        }

        bool SendSocialShareEvent(SocialShareEvent socialShareEvent)
        {
            return true;
        }

        bool SendSocialInviteEvent(SocialInviteEvent socialInviteEvent)
        {
            return true;
        }

        bool SendLoginEvent(LoginEvent loginEvent)
        {
            Dictionary<string, string> analyticsData = new Dictionary<string, string>();
            return true;
        }

        bool SendOpenedFromPushNotificationEvent(OpenedFromPushNotificationEvent openedFromPushNotificationEvent)
        {
            Dictionary<string, string> analyticsData = new Dictionary<string, string>();
            return true;
        }
    }
}
