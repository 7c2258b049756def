/*
 * State machine shared by the timed generator boosters: cooldown, then an offer shown for
 * show_time, then either an active boost for BoostDuration or a dismissal, both of which restart
 * the cooldown. Subclasses supply BoosterType, BoostImplementation and optionally a stricter
 * CanBoost. Tick advances exactly one timer per call, chosen by state. Boost and Dismiss publish
 * message-bus events and analytics events under the booster's name.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Messaging;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using zaltanix.corebase;
using Random = UnityEngine.Random;

namespace Zaltanix.IdleMarket.Boosters
{
    public abstract class GeneratorBoosterBaseSystem
    {
        protected readonly MarketGameStaticModel StaticModel;
        protected readonly MarketSystem MarketSystem;
        protected readonly IMessageBus MessageBus;
        protected readonly IAnalyticsProvider Analytics;

        protected BoosterStaticModel BoosterStaticModel;

        public abstract BoosterType BoosterType { get; }

        /// <summary>
        /// The base rule checks only the cooldown; subclasses add queue conditions.
        /// </summary>
        public virtual bool CanBoost
        {
            get
            {
                if (ElapsedTimeSinceLastBoost < DelayBetweenBoosts)
                {
                    return false;
                }

                return true;
            }
        }

        public float DelayBetweenBoosts { get; private set; }
        public float BoosterAvailableRemainingTime { get; private set; }
        public float ElapsedTimeSinceLastBoost { get; private set; }
        public float TimeForNextBooster => DelayBetweenBoosts - ElapsedTimeSinceLastBoost;
        public float BoosterRemainingTime { get; private set; }

        public bool CanBecomeAvailable => CanBoost && !IsBoosterAvailable;
        public bool IsBoosterAvailable { get; private set; }
        public bool IsBoosterActive { get; private set; }

        /// <summary>
        /// The boost lasts min_value, e.g. min_value 30 gives 30.
        /// </summary>
        protected float BoostDuration => BoosterStaticModel.min_value * 1;

        protected GeneratorBoosterBaseSystem(IGameStaticModel staticModel, MarketSystem marketSystem,
            IMessageBus messageBus, IAnalyticsProvider analytics)
        {
            MarketSystem = marketSystem;
            MessageBus = messageBus;
            StaticModel = staticModel as MarketGameStaticModel;
            Analytics = analytics;
        }

        public void Init()
        {
            // The key is the enum name upper-cased, e.g. Shops becomes "SHOPS". Init must run
            // before any method that reads BoosterStaticModel.
            BoosterStaticModel = StaticModel.GetBooster(BoosterType.ToString().ToUpper());
            // The first cooldown is max_delay; later cooldowns are drawn randomly in
            // PrepareForNextBoost.
            DelayBetweenBoosts = BoosterStaticModel.max_delay;
        }

        public void MakeAvailable()
        {
            IsBoosterAvailable = true;
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;

            DesignEvent designEvent = new DesignEvent("Shown", null, new[] { "Boosters", BoosterType.ToString() });
            Analytics.SendEvent(designEvent);
        }

        public void Boost()
        {
            // The active flag and remaining time are set before the cooldown reset and before the
            // effect is applied to the market zones.
            IsBoosterActive = true;
            BoosterRemainingTime = BoostDuration;
            PrepareForNextBoost();

            BoostImplementation(MarketSystem.GetModel().zones.Values);
            MessageBus.Notify(new BoosterStartedEvent(BoosterType));

            DesignEvent designEvent = new DesignEvent("Video Watched", null, new[] { "Boosters", BoosterType.ToString() });
            Analytics.SendEvent(designEvent);
        }

        public void Dismiss()
        {
            PrepareForNextBoost();

            MessageBus.Notify(new BoosterDismissedEvent(BoosterType));

            DesignEvent designEvent = new DesignEvent("Dismissed", null, new[] { "Boosters", BoosterType.ToString() });
            Analytics.SendEvent(designEvent);
        }

        private void PrepareForNextBoost()
        {
            // The int overload of Random.Range excludes max_delay, so 60 and 120 give 60 to 119.
            DelayBetweenBoosts = Random.Range(BoosterStaticModel.min_delay, BoosterStaticModel.max_delay);
            BoosterAvailableRemainingTime = BoosterStaticModel.show_time;
            IsBoosterAvailable = false;
            ElapsedTimeSinceLastBoost = 0;
        }

        public void Tick(float deltaTime)
        {
            // Only one timer moves per call. Example: boost 30 and delay 60 means 30 active, then
            // 60 of cooldown before CanBoost can pass.
            if (IsBoosterActive)
            {
                BoosterRemainingTime -= deltaTime;
                if (BoosterRemainingTime <= 0)
                {
                    IsBoosterActive = false;
                    // The finished event fires once, on the tick where the remaining time first
                    // reaches zero or below.
                    MessageBus.Notify(new BoosterFinishedEvent(BoosterType));
                }
            }
            else
            {
                if (IsBoosterAvailable)
                {
                    BoosterAvailableRemainingTime -= deltaTime;
                    if (BoosterAvailableRemainingTime <= 0)
                    {
                        // An expired offer dismisses itself, which restarts the cooldown and
                        // reports "Dismissed".
                        Dismiss();
                    }
                }
                else
                {
                    // The cooldown counts only when the booster is neither active nor offered.
                    ElapsedTimeSinceLastBoost += deltaTime;
                }
            }
        }

        protected abstract void BoostImplementation(IEnumerable<GeneratorModel> zones);
    }
}
