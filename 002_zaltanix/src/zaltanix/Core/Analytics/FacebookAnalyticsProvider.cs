/*
 * Receives analytics events for Facebook-style reporting, gated by the injected analytics
 * settings. SendEvent checks the enabled flag and then, inside a try block, picks a private method
 * by the event's runtime type. Most of these methods read event fields into dictionaries keyed
 * with "fb_" names. The resource path also consults the static game model to keep only spending of
 * premium resources. Exceptions are swallowed and unmatched kinds fall through, so the result is
 * true except when a design event's parameters fail its type check. The setup, pause, user and
 * currency methods and the two private setup helpers are empty.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Analytics.Events;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.Core.Analytics
{
    public sealed class FacebookAnalyticsProvider : IAnalyticsProvider
    {
        /// <summary>
        /// Used only by SendResourceEvent, to look up a resource's static data by its type.
        /// </summary>
        [Inject]
        private IGameStaticModel _gameStaticModel;

        /// <summary>
        /// Read at the start of every SendEvent call, so it must be injected before any event
        /// arrives.
        /// </summary>
        [Inject] private AnalyticsSettings _analyticsSettings;

        public void Initialize()
        {
        }

        private void OnInitializationFinished()
        {
        }

        private void RegisterAppActivation()
        {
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
            // With analytics off, every event is accepted and nothing else runs.
            if (!_analyticsSettings.areAnalyticsEnabled)
            {
                return true;
            }

            // Any exception thrown while converting an event is caught below. The caller then gets
            // true rather than an exception.
            try
            {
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

                if (analyticsEvent is MilestoneEvent)
                {
                    return SendMilestoneEvent(analyticsEvent as MilestoneEvent);
                }
            }
            catch (Exception)
            {
            }

            // Both unmatched event kinds and exceptions caught above end here with true.
            return true;
        }

        /// <summary>
        /// Milestone events are accepted without reading any of their fields.
        /// </summary>
        private bool SendMilestoneEvent(MilestoneEvent milestoneEvent)
        {
            return true;
        }

        private bool SendBusinessEvent(BusinessEvent businessEvent)
        {
            // A purchase maps to one item, with the item type as content type, the item id as
            // content id and the event's currency.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_num_items", 1
                },
                {
                    "fb_content_type", businessEvent.ItemType
                },
                {
                    "fb_content_id", businessEvent.ItemId
                },
                {
                    "fb_currency", businessEvent.Currency
                }
            };

            return true;
        }

        private bool SendDesignEvent(DesignEvent designEvent)
        {
            var eventName = designEvent.Name;
            var value = designEvent.Value;

            // A design event reports false only when its Parameters object is not a
            // Dictionary<string, object>. In every other case it reports true.
            if (!(designEvent.Parameters is Dictionary<string, object>))
            {
                return false;
            }

            return true;
        }

        private bool SendResourceEvent(ResourceEvent resourceEvent)
        {
            // Only a spend (OUT) of a resource that the static model knows and marks premium gets
            // past the early return. Earning a premium resource, or spending one that is unknown
            // or not premium, stops here with true.
            var isSinkingFunds = resourceEvent.OperationType == ResourceEvent.EType.OUT;
            var resourceValue = resourceEvent.ResourceAmount;
            var resourceStatic = _gameStaticModel.GetResource(resourceEvent.ResourceType);
            if (resourceStatic == null || !resourceStatic.premium || !isSinkingFunds)
            {
                return true;
            }

            // A premium spend maps its item type and id to content type and content id.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_content_type", resourceEvent.ItemType
                },
                {
                    "fb_content_id", resourceEvent.ItemId
                }
            };

            return true;
        }

        private bool SendLevelAchievedEvent(LevelAchievedEvent levelAchievedEvent)
        {
            // The level number goes under fb_level.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_level", levelAchievedEvent.level
                }
            };

            return true;
        }

        /// <summary>
        /// Registration events are accepted without reading any field.
        /// </summary>
        private bool SendCompleteRegistrationEvent(CompleteRegistrationEvent completeRegistrationEvent)
        {
            return true;
        }

        private bool SendTutorialCompletionEventEvent(TutorialCompletionEvent tutorialCompletionEvent)
        {
            // Success becomes 1 or 0, and the tutorial id is used as the content id.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_success", tutorialCompletionEvent.success ? 1 : 0
                },
                {
                    "fb_content_id", tutorialCompletionEvent.tutorialId
                }
            };

            return true;
        }

        private bool SendCheckoutInitiatedEvent(CheckoutInitiatedEvent checkoutInitiatedEvent)
        {
            // Only the price is read from a checkout event.
            var purchaseRValue = checkoutInitiatedEvent.price;

            return true;
        }

        private bool SendRateEvent(RateEvent rateEvent)
        {
            var ratingValue = rateEvent.ratingValue;
            // The rating value is read separately from the content type, content id and maximum
            // rating, which go into the dictionary.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_content_type", rateEvent.contentType
                },
                {
                    "fb_content_id", rateEvent.contentId
                },
                {
                    "fb_max_rating_value", rateEvent.maxRatingValue
                }
            };

            return true;
        }

        private bool SendAchievementUnlockedEvent(AchievementUnlockedEvent achievementUnlockedEvent)
        {
            // An unlocked achievement carries only its description.
            var parameters = new Dictionary<string, object>
            {
                {
                    "fb_description", achievementUnlockedEvent.description
                }
            };

            return true;
        }
    }
}
