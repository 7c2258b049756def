/*
 * Sends analytics events to the GameAnalytics SDK once the injected settings enable analytics.
 * Initialize first strips non-letters from the currency names in the SDK settings.
 * SendResourceEvent later cleans each resource id with the same static regex, so the ids it sends
 * match those names. SendEvent picks a sender by runtime type. Each sender turns the event into
 * one SDK call, building colon-separated names and mapping flow types, severities and progression
 * statuses onto SDK enums. Video ad and milestone events are sent as design events. A progress
 * event with an unmapped status reports false. Event kinds with no sender report true.
 */
using System;
using Zaltanix.Core.Analytics.Events;
using Zaltanix.Core.Game.Analytics.Events;
using GameAnalyticsSDK;
using UnityEngine;
using Zenject;
using System.Text.RegularExpressions;
using System.Text;

namespace Zaltanix.Core.Analytics
{
    public sealed class GameAnalyticsProvider : IAnalyticsProvider
    {
        [Inject] private AnalyticsSettings _analyticsSettings;

        public void Initialize()
        {

            // Currencies registered in the GameAnalytics settings are rewritten in place, the same
            // way resource events rewrite theirs.
            var resourceIds = GameAnalyticsSDK.GameAnalytics.SettingsGA.ResourceCurrencies;
            // An index loop is used because entries are replaced in place, which a foreach over
            // the same list would not allow.
            for (int i = 0; i < resourceIds.Count; i++)
            {
                if (!IsValidResourceId(resourceIds[i]))
                {
                    Debug.LogWarning("Resource " + resourceIds[i] + " has no valid format for GA. Generating a valid name.");
                    // Every non-letter is removed, so a currency named "gold_coins" is registered
                    // as "goldcoins".
                    resourceIds[i] = GenerateValidResourceId(resourceIds[i]);
                }
            }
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

        public bool SendEvent(IEvent analyticsEvent)
        {
            // With analytics off, nothing is sent and every event reports true.
            if (!_analyticsSettings.areAnalyticsEnabled)
            {
                return true;
            }

            if (analyticsEvent is DesignEvent)
            {
                return SendDesignEvent((DesignEvent)analyticsEvent);
            }

            if (analyticsEvent is BusinessEvent)
            {
                return SendBusinessEvent((BusinessEvent)analyticsEvent);
            }

            if (analyticsEvent is ResourceEvent)
            {
                return SendResourceEvent((ResourceEvent)analyticsEvent);
            }

            if (analyticsEvent is ErrorEvent)
            {
                ErrorEvent ev = (ErrorEvent)analyticsEvent;

                // A message longer than 8192 characters is cut to its first 8191, and the event
                // object itself is changed. A message of exactly 8192 passes unchanged.
                if (ev.Message.Length > 8192)
                {
                    ev.Message = ev.Message.Substring(0, 8191);
                }
                return SendErrorEvent(ev);
            }

            if (analyticsEvent is VideoAdEvent)
            {
                return SendVideoAdEvent((VideoAdEvent)analyticsEvent);
            }

            if (analyticsEvent is ProgressEvent)
            {
                return SendProgressEvent((ProgressEvent)analyticsEvent);
            }

            if (analyticsEvent is MilestoneEvent)
            {
                return SendMilestoneEvent((MilestoneEvent)analyticsEvent);
            }

            // Kinds not listed above, such as LevelAchievedEvent or RateEvent, are not sent to
            // GameAnalytics.
            return true;
        }

        private bool SendErrorEvent(ErrorEvent errorEvent)
        {
            // ToErrorSeverity falls back to Error for any severity it does not list.
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(ToErrorSeverity(errorEvent.Severity), errorEvent.Message);
            return true;
        }

        private bool SendDesignEvent(DesignEvent designEvent)
        {
            var eventName = GenerateDesignEventName(designEvent);
            // Value is nullable. When present it goes through the overload that takes a number,
            // otherwise only the name is sent.
            if (designEvent.Value != null)
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, designEvent.Value.Value);
            }
            else
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
            }

            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // The price is converted to minor units and rounded to the nearest, e.g. 4.99 becomes 499.
            var value = Mathf.RoundToInt(businessEvent.Price * 100);
            // Spaces are removed before "&" is replaced, so "Gold & Gems" becomes "GoldAndGems".
            var itemId = businessEvent.ItemId.Replace(" ", string.Empty);
            itemId = itemId.Replace("&", "And");
            // The Google Play variant is used for every purchase, with the event's Receipt and
            // Signature passed through as they are.
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(
                businessEvent.Currency,
                value,
                businessEvent.ItemType,
                itemId,
                businessEvent.Screen,
                businessEvent.Receipt,
                businessEvent.Signature
            );
            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            // ToFlowType throws for any operation type other than IN or OUT. Nothing in SendEvent
            // catches that exception.
            var type = ToFlowType(resourceEvent.OperationType);
            // The id is cleaned by the same rule Initialize applied to the registered currencies,
            // so "gold_coins" is sent as "goldcoins".
            var resourceId = GenerateValidResourceId(resourceEvent.ResourceType);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(
                type,
                resourceId,
                resourceEvent.ResourceAmount,
                resourceEvent.ItemType, resourceEvent.ItemId
            );
            return true;
        }

        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            StringBuilder designEventStringBuilder = new StringBuilder();
            // Appending the enum writes its member name, which starts the event name.
            designEventStringBuilder.Append(videoAdEvent.action);

            var option = videoAdEvent.action;

            // Only AVAILABLE events add the ad provider. SKIP, END and ERROR use the fixed
            // "Statistics" segment instead of the zone. An AVAILABLE event with provider "P", zone
            // "Z" and name "N" gives "AVAILABLE:P:Z:N", and an END event gives "END:Statistics:N".
            if (option == VideoAdEvent.VIDEO_AD_EVENT_ACTION.AVAILABLE)
            {
                designEventStringBuilder.Append(":" + videoAdEvent.adProvider);
            }

            if (option == VideoAdEvent.VIDEO_AD_EVENT_ACTION.SKIP ||
                option == VideoAdEvent.VIDEO_AD_EVENT_ACTION.END ||
                option == VideoAdEvent.VIDEO_AD_EVENT_ACTION.ERROR)
            {
                designEventStringBuilder.Append(":Statistics");
            }
            else
            {
                designEventStringBuilder.Append(":" + videoAdEvent.zone);
            }

            designEventStringBuilder.Append(":");
            designEventStringBuilder.Append(videoAdEvent.Name);

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(designEventStringBuilder.ToString());

            return true;
        }

        private bool SendProgressEvent(ProgressEvent progressEvent)
        {
            var status = ConvertToGAStatus(progressEvent.status);
            // An Undefined status means the event is not sent, and the method reports false.
            if (status != GAProgressionStatus.Undefined)
            {
                // HasPhase is checked first, so a phase event always passes a level too, whatever
                // HasLevel says. HasLevel alone gives world and level, and neither gives only the
                // world.
                if (progressEvent.HasPhase)
                {
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(status, progressEvent.world, progressEvent.level, progressEvent.phase, progressEvent.score);
                }
                else if (progressEvent.HasLevel)
                {
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(status, progressEvent.world, progressEvent.level, progressEvent.score);
                }
                else
                {
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(status, progressEvent.world, progressEvent.score);
                }
                return true;
            }
            return false;
        }

        private bool SendMilestoneEvent(MilestoneEvent milestoneEvent)
        {
            var eventName = GenerateMilestoneEventName(milestoneEvent);
            // The milestone's value is always sent with its name.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, milestoneEvent.value);
            return true;
        }

        /// <summary>
        /// Only Start, Complete and Fail have SDK equivalents. Any other status maps to Undefined,
        /// which SendProgressEvent drops.
        /// </summary>
        private GAProgressionStatus ConvertToGAStatus(ProgressEvent.EStatus status)
        {
            switch (status)
            {
                case ProgressEvent.EStatus.Complete:
                    return GAProgressionStatus.Complete;
                case ProgressEvent.EStatus.Fail:
                    return GAProgressionStatus.Fail;
                case ProgressEvent.EStatus.Start:
                    return GAProgressionStatus.Start;
                default:
                    return GAProgressionStatus.Undefined;
            }
        }

        /// <summary>
        /// Categories "Shop" and "Gems" with the name "Buy" give "Shop:Gems:Buy". With no
        /// categories the name stands alone.
        /// </summary>
        string GenerateDesignEventName(DesignEvent designEvent)
        {
            StringBuilder eventNameSB = new StringBuilder();
            if (designEvent.Categories != null)
            {
                foreach (string category in designEvent.Categories)
                {
                    // We need to append an ':' after each category
                    eventNameSB.Append(category);
                    eventNameSB.Append(":");
                }
            }
            eventNameSB.Append(designEvent.Name);

            return eventNameSB.ToString();
        }

        /// <summary>
        /// Builds names the same way as design events, from the milestone's own categories and name
        /// fields.
        /// </summary>
        private static string GenerateMilestoneEventName(MilestoneEvent milestoneEvent)
        {
            // Generate the event name
            StringBuilder eventNameSB = new StringBuilder();
            if (milestoneEvent.categories != null)
            {
                foreach (var category in milestoneEvent.categories)
                {
                    // We need to append an ':' after each category
                    eventNameSB.Append(category);
                    eventNameSB.Append(":");
                }
            }
            eventNameSB.Append(milestoneEvent.name);

            return eventNameSB.ToString();
        }

        private GameAnalyticsSDK.GAResourceFlowType ToFlowType(ResourceEvent.EType type)
        {
            switch (type)
            {
                case ResourceEvent.EType.IN:
                    return GameAnalyticsSDK.GAResourceFlowType.Source;
                case ResourceEvent.EType.OUT:
                    return GameAnalyticsSDK.GAResourceFlowType.Sink;
                default:
                    // Throwing here, rather than guessing a flow type, means an unmapped operation
                    // type is never reported as a source or a sink.
                    throw new System.InvalidCastException("No defined cast from " + type + " to type GAResourceFlowType");
            }
        }

        /// <summary>
        /// All five listed severities map to their namesakes. Any other value reaches the fallback
        /// below.
        /// </summary>
        private GameAnalyticsSDK.GAErrorSeverity ToErrorSeverity(ErrorEvent.ESeverity severity)
        {
            switch (severity)
            {
                case ErrorEvent.ESeverity.Info:
                    return GameAnalyticsSDK.GAErrorSeverity.Info;
                case ErrorEvent.ESeverity.Debug:
                    return GameAnalyticsSDK.GAErrorSeverity.Debug;
                case ErrorEvent.ESeverity.Critical:
                    return GameAnalyticsSDK.GAErrorSeverity.Critical;
                case ErrorEvent.ESeverity.Error:
                    return GameAnalyticsSDK.GAErrorSeverity.Error;
                case ErrorEvent.ESeverity.Warning:
                    return GameAnalyticsSDK.GAErrorSeverity.Warning;
            }

            return GameAnalyticsSDK.GAErrorSeverity.Error;
        }

        /// <summary>
        /// A resource id is valid if it holds ASCII letters only.
        /// </summary>
        private static readonly Regex _regex = new Regex("^[a-zA-Z]+$");
        /// <summary>
        /// Matches each single non-letter character. Replacing the matches with nothing keeps only
        /// the letters, in their original order.
        /// </summary>
        private static readonly Regex _cleanRegex = new Regex("[^a-zA-Z]");

        /// <summary>
        /// The pattern is anchored at both ends, so one digit or underscore anywhere makes the id
        /// invalid.
        /// </summary>
        public static bool IsValidResourceId(string resourceId)
        {
            return _regex.IsMatch(resourceId);
        }

        /// <summary>
        /// Public and static, so it is shared by Initialize and by every resource event.
        /// </summary>
        public static string GenerateValidResourceId(string resourceId)
        {
            return _cleanRegex.Replace(resourceId, "");
        }
    }
}
