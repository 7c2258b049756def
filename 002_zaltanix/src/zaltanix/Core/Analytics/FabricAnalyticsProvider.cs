/*
 * Sends analytics events to Fabric Answers, but only while the injected settings have analytics
 * enabled. SendEvent checks that flag on every call and then picks a private sender by the event's
 * runtime type. Each sender maps the event's fields to one Answers call, usually a custom event
 * with a dictionary of attributes. Disabled analytics and event kinds with no sender both report
 * true. The setup, pause, user and currency methods do nothing.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics.Events;
using Fabric.Answers;
using Zaltanix.Core.Analytics;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public sealed class FabricAnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Filled by Zenject field injection. SendEvent reads it on every call, so the provider has
        /// to be created through the container.
        /// </summary>
        [Inject] private AnalyticsSettings _analyticsSettings;

        public void Initialize()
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
            // Returning true lets callers treat a dropped event the same as a delivered one.
            if (!_analyticsSettings.areAnalyticsEnabled)
            {
                return true;
            }

            if (analyticsEvent is ErrorEvent)
            {
                ErrorEvent ev = (ErrorEvent)analyticsEvent;

                // A message longer than 8192 characters is cut to its first 8191. One of exactly
                // 8192 passes unchanged. The cut writes back into the event object, so the caller
                // sees the shortened message too.
                if (ev.Message.Length > 8192)
                {
                    ev.Message = ev.Message.Substring(0, 8191);
                }

                return SendErrorEvent(ev);
            }

            if (analyticsEvent is VideoAdEvent)
            {
                return SendVideoAdEvent(analyticsEvent as VideoAdEvent);
            }

            if (analyticsEvent is BusinessEvent)
            {
                return SendBusinessEvent(analyticsEvent as BusinessEvent);
            }

            if (analyticsEvent is DesignEvent)
            {
                return SendDesignEvent(analyticsEvent as DesignEvent);
            }

            if (analyticsEvent is ResourceEvent)
            {
                return SendResourceEvent(analyticsEvent as ResourceEvent);
            }

            if (analyticsEvent is LevelAchievedEvent)
            {
                return SendLevelAchievedEvent(analyticsEvent as LevelAchievedEvent);
            }

            if (analyticsEvent is CompleteRegistrationEvent)
            {
                return SendCompleteRegistrationEvent(analyticsEvent as CompleteRegistrationEvent);
            }

            if (analyticsEvent is TutorialCompletionEvent)
            {
                return SendTutorialCompletionEventEvent(analyticsEvent as TutorialCompletionEvent);
            }

            if (analyticsEvent is CheckoutInitiatedEvent)
            {
                SendCheckoutInitiatedEvent(analyticsEvent as CheckoutInitiatedEvent);
            }

            if (analyticsEvent is RateEvent)
            {
                return SendRateEvent(analyticsEvent as RateEvent);
            }

            if (analyticsEvent is AchievementUnlockedEvent)
            {
                return SendAchievementUnlockedEvent(analyticsEvent as AchievementUnlockedEvent);
            }
            // Event kinds not listed above, such as ProgressEvent and MilestoneEvent, are not sent
            // and still report true.
            return true;
        }

        public void SetCurrencyCode(string currencyCode)
        {
        }

        public void SetUserId(string userId)
        {
        }

        private bool SendErrorEvent(ErrorEvent errorEvent)
        {
            // Severity is sent as the enum member's name rather than its number.
            var eventParams = new Dictionary<string, object> {
                { "severity", errorEvent.Severity.ToString() },
                { "message", errorEvent.Message }
            };
            Answers.LogCustom("Error", eventParams);
            return true;
        }

        //adprovider
        private bool SendVideoAdEvent(VideoAdEvent videoAdEvent)
        {
            // Action is sent as its enum name. The provider is sent under a key that contains a
            // space.
            var eventParams = new Dictionary<string, object> {
                { "action", videoAdEvent.action.ToString() },
                { "zone", videoAdEvent.zone },
                { "ad provider", videoAdEvent.adProvider }
            };
            Answers.LogCustom("video", eventParams);
            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // Price is converted to decimal for the Answers API. ItemId fills both the name and
            // the id positions, success is fixed at true and no custom attributes are passed.
            Answers.LogPurchase((decimal)businessEvent.Price, businessEvent.Currency, true, businessEvent.ItemId, businessEvent.ItemType, businessEvent.ItemId, null);
            return true;
        }
        private bool SendDesignEvent(DesignEvent designEvent)
        {
            var eventName = designEvent.Name;
            var value = designEvent.Value;

            var eventParams = new Dictionary<string, object>();
            if (designEvent.Parameters != null)
            {
                // Null values are skipped. Values over 100 characters keep their first 100, so a
                // 150-character value loses its last 50.
                foreach (var key in designEvent.Parameters.Keys)
                {
                    if (designEvent.Parameters[key] != null)
                    {
                        var v = designEvent.Parameters[key];
                        if (v.Length > 100)
                            v = v.Substring(0, 100);
                        eventParams.Add(key, v);
                    }
                }

                // Value is added as a "value" attribute only when the event has parameters and
                // none of them is already named "value". A caller's own "value" parameter wins.
                if (eventParams != null && !eventParams.ContainsKey("value"))
                    eventParams.Add("value", designEvent.Value);
            }

            if (eventParams != null)
            {
                // The event's Name becomes the custom event name. With no parameters the
                // dictionary is empty, but the event is still logged.
                Answers.LogCustom(eventName, eventParams);

            }
            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            // Flow is sent as the enum name of the operation type, for example IN or OUT.
            Dictionary<string, object> eventParams = new Dictionary<string, object> {
                { "flow", resourceEvent.OperationType.ToString() },
                { "type", resourceEvent.ResourceType },
                { "amount", resourceEvent.ResourceAmount },
                { "item type", resourceEvent.ItemType },
                { "item id", resourceEvent.ItemId }
            };
            Answers.LogCustom("resource", eventParams);
            return true;
        }

        private bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            // The level number is prefixed, so level 5 is logged as "level_5", and success is
            // fixed at true.
            Answers.LogLevelEnd("level_" + levelAchievedEvent.level, levelAchievedEvent.score, true);
            return true;
        }

        private bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            // Registration is recorded as a successful login whose method is "registration".
            Answers.LogLogin("registration", true);
            return true;
        }

        private bool SendTutorialCompletionEventEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            // The tutorial id is prefixed with "tutorial_". The score is 1 on success and 0
            // otherwise, and the same flag is passed as the success value.
            Answers.LogLevelEnd("tutorial_" + tutorialCompletionEvent.tutorialId, tutorialCompletionEvent.success ? 1 : 0, tutorialCompletionEvent.success);
            return true;
        }

        private bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object> {
                { "content type", checkoutInitiatedEvent.itemType },
                { "item id", checkoutInitiatedEvent.itemId },
                { "payment info available", checkoutInitiatedEvent.isPaymentInfoAvailable ? 1 : 0 }
            };
            // The payment-info flag becomes 1 or 0. The item count is fixed at 1.
            Answers.LogStartCheckout((decimal)checkoutInitiatedEvent.price, checkoutInitiatedEvent.currency, 1, eventParams);
            return true;
        }

        private bool SendRateEvent(RateEvent rateEvent)
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object> {
                { "max rating value", rateEvent.maxRatingValue }
            };
            // The int cast drops any fraction, so a rating of 4.7 would be sent as 4. contentId
            // fills both the name and the id positions.
            Answers.LogRating((int)rateEvent.ratingValue, rateEvent.contentId, rateEvent.contentType, rateEvent.contentId, eventParams);
            return true;
        }

        private bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object> {
                { "description", achievementUnlockedEvent.description }
            };
            // Only the description goes with the fixed event name.
            Answers.LogCustom("Achievement unlocked", eventParams);
            return true;
        }
    }
}
