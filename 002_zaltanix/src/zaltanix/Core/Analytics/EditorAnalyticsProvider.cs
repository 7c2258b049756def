/*
 * Stands in for a real analytics backend by writing each event to the Unity console as a readable
 * line. SendEvent checks the event's runtime type and hands it to a private overload that formats
 * that kind of event. Supported kinds report true. Any other kind is neither logged nor sent and
 * reports false. The setup, user, currency and pause methods do nothing, so they can be called in
 * any order.
 */
using System.Linq;
using zaltanix;
using Zaltanix.Core.Analytics.Events;
using Zaltanix.Core.Game.Analytics.Events;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    public class EditorAnalyticsProvider : IAnalyticsProvider
    {
        public void Initialize()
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
            // The "as" casts matter: the argument's static type then picks the private overload,
            // whereas passing the IEvent as it is would resolve back to this public method and
            // recurse. The first matching check wins.
            if (analyticsEvent is DesignEvent)
            {
                return SendEvent(analyticsEvent as DesignEvent);
            }

            if (analyticsEvent is ResourceEvent)
            {
                return SendEvent(analyticsEvent as ResourceEvent);
            }

            if (analyticsEvent is ErrorEvent)
            {
                return SendEvent(analyticsEvent as ErrorEvent);
            }

            if (analyticsEvent is BusinessEvent)
            {
                return SendEvent(analyticsEvent as BusinessEvent);
            }

            if (analyticsEvent is ProgressEvent)
            {
                return SendEvent(analyticsEvent as ProgressEvent);
            }

            if (analyticsEvent is MilestoneEvent)
            {
                return SendEvent(analyticsEvent as MilestoneEvent);
            }

            // Event kinds with no overload here, such as VideoAdEvent, end up here.
            return false;
        }

        private bool SendEvent(MilestoneEvent milestoneEvent)
        {
            var evenMessage = milestoneEvent.id;

            UnityEngine.Debug.Log("#Analytics# Milestone -> " + evenMessage);

            return true;
        }

        private bool SendEvent(DesignEvent designEvent)
        {
            // Without categories the line is just the prefix plus Name; with them, the categories
            // are joined by "/" through ToReadableString and placed before the name.
            var evenMessage = designEvent.Categories == null ? "#Analytics#Design -> " + designEvent.Name : string.Format("#Analytics#Design -> {0}/{1}", designEvent.Categories.ToReadableString("/"), designEvent.Name);
            if (designEvent.Parameters != null)
            {
                // Each parameter is put on its own line as key:value, below the header.
                foreach (var parameter in designEvent.Parameters)
                {
                    evenMessage += "\n" + parameter.Key + ":" + parameter.Value;
                }
            }

            // Value is optional and is added on a final line only when it is present.
            if (designEvent.Value != null) evenMessage = string.Concat(evenMessage, "\n", designEvent.Value);

            UnityEngine.Debug.Log(evenMessage);

            return true;
        }

        private bool SendEvent(ResourceEvent resourceEvent)
        {
            // IN is shown as "+" and any other operation type as "-", so a spend of 100 prints
            // "-100".
            string channel = resourceEvent.OperationType == ResourceEvent.EType.IN ? "+" : "-";
            UnityEngine.Debug.Log(string.Format("#Analytics#Resource -> {0}{1} {2} in {3} ({4})", channel, resourceEvent.ResourceAmount, resourceEvent.ResourceType, resourceEvent.ItemId, resourceEvent.ItemType));
            return true;
        }

        private bool SendEvent(ErrorEvent errorEvent)
        {
            // Errors go through LogError so they show up as console errors rather than plain log
            // lines.
            UnityEngine.Debug.LogError("#Analytics#Error -> " + errorEvent.Name + ": " + errorEvent.Message);
            return true;
        }

        private bool SendEvent(BusinessEvent businessEvent)
        {
            UnityEngine.Debug.Log("#Analytics#Business -> Purchased " + businessEvent.ItemId + " (" + businessEvent.ItemType + ") for " + businessEvent.PriceString + " ");
            return true;
        }

        private bool SendEvent(ProgressEvent progressEvent)
        {
            string message = string.Format("#Analytics#Progress -> {0} - {1}", progressEvent.status, progressEvent.world);
            // Level and phase are checked independently. A world "W1" with level 3 and no phase
            // prints "W1/3".
            if (progressEvent.HasLevel)
            {
                message += "/" + progressEvent.level;
            }
            if (progressEvent.HasPhase)
            {
                message += "/" + progressEvent.phase;
            }
            // "N0" drops decimals and adds group separators, so under an English culture 12345
            // prints as "12,345".
            message += " with score " + progressEvent.score.ToString("N0");

            UnityEngine.Debug.Log(message);

            return true;
        }
    }
}
