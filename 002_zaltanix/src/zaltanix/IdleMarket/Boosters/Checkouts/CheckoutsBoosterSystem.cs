/*
 * Checkout booster. It is offered when some built checkout has more than 3 people queued and the
 * shared cooldown has passed. Claiming it starts a timed boost on every built checkout's
 * controller. Timers, offer expiry and events come from GeneratorBoosterBaseSystem.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using zaltanix.corebase;

namespace Zaltanix.IdleMarket.Boosters.Checkouts
{
    public class CheckoutsBoosterSystem : GeneratorBoosterBaseSystem
    {
        public override bool CanBoost
        {
            get
            {
                bool conditionForAvailable = false;
                foreach (GeneratorModel zone in MarketSystem.GetModel().zones.Values)
                {
                    // More than 3 means at least 4 people; checkouts with queues of 1 and 4
                    // qualify through the second.
                    if (zone.isCheckout && zone.IsBuilt && zone.queueCheckout.Count > 3)
                    {
                        conditionForAvailable = true;
                    }
                }

                if (conditionForAvailable == false)
                {
                    return false;
                }

                if (ElapsedTimeSinceLastBoost < DelayBetweenBoosts)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Its name, upper-cased to "CHECKOUTS", is the key the base Init uses to load static data.
        /// </summary>
        public override BoosterType BoosterType => BoosterType.Checkouts;

        public CheckoutsBoosterSystem(
            IGameStaticModel staticModel, MarketSystem marketSystem, IMessageBus messageBus, IAnalyticsProvider analytics)
            : base(staticModel, marketSystem, messageBus, analytics)
        {
        }

        protected override void BoostImplementation(IEnumerable<GeneratorModel> zones)
        {
            // Reads the market's zones directly; Boost passes that same collection as the
            // argument.
            foreach (var zone in MarketSystem.GetModel().zones.Values)
            {
                if (zone.IsBuilt && zone.isCheckout)
                {
                    // Every built checkout gets a boost lasting BoostDuration, the static
                    // min_value.
                    MarketSystem.FindController(zone.id).StartBoost(BoostDuration);
                }
            }
        }
    }
}
