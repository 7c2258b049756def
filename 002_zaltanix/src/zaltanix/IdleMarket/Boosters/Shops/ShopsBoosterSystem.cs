/*
 * Shop booster. It is offered when some built shop has more than 5 people queued and the shared
 * cooldown has passed. Claiming it starts a timed boost on every built shop's controller, using
 * the zones handed in by the base Boost. Timers and events come from GeneratorBoosterBaseSystem.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using zaltanix.corebase;

namespace Zaltanix.IdleMarket.Boosters.Shops
{
    public class ShopsBoosterSystem : GeneratorBoosterBaseSystem
    {
        public override bool CanBoost
        {
            get
            {
                bool conditionForAvailable = false;
                foreach (GeneratorModel zone in MarketSystem.GetModel().zones.Values)
                {
                    // More than 5 means six or more; a queue of 6 qualifies and a queue of 5 does
                    // not.
                    if (zone.isShop && zone.IsBuilt && zone.peopleQueue.Count > 5)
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
        /// Upper-cased to "SHOPS", this is the key the base Init uses to load static data.
        /// </summary>
        public override BoosterType BoosterType => BoosterType.Shops;

        public ShopsBoosterSystem(IGameStaticModel staticModel, MarketSystem marketSystem, IMessageBus messageBus, IAnalyticsProvider analyticsProvider)
            : base(staticModel, marketSystem, messageBus, analyticsProvider)
        {
        }

        protected override void BoostImplementation(IEnumerable<GeneratorModel> zones)
        {
            // Uses the zones argument, which Boost fills from the market model.
            foreach (var zone in zones)
            {
                if (zone.IsBuilt && zone.isShop)
                {
                    // Each built shop is boosted for BoosterStaticModel.min_value, the same length
                    // the base timer counts down.
                    MarketSystem.FindController(zone.id).StartBoost(BoostDuration);
                }
            }
        }
    }
}
