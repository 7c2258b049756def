/*
 * Routes every booster request to the bus, shops or checkouts subsystem by BoosterType. Init and
 * Tick fan out to all three subsystems in the same fixed order. A booster is claimed through
 * WatchVideoForBooster. An unsuccessful video dismisses the offer. A successful one saves locally
 * and then applies the effect through OnVideoWatched. Each query covers only the types it lists
 * and answers zero or false for any other. The file also defines BoosterStartedEvent, the
 * message-bus event the subsystems publish when an effect begins.
 */
using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Tutorial;
using UnityEngine;
using Zenject;
using zaltanix.coreserver.controllers;
using zaltanix.video;
using Zaltanix.IdleMarket.Boosters.Shops;
using Zaltanix.IdleMarket.Boosters.Checkouts;
using Zaltanix.IdleMarket.Saves;

namespace Zaltanix.IdleMarket.Boosters
{
    public class BoostersSystem
    {
        protected readonly VideoAdSystem VideoSystem;
        protected readonly BusBoosterSystem BusBoosterSystem;
        protected readonly ShopsBoosterSystem ShopsBoosterSystem;
        protected readonly CheckoutsBoosterSystem CheckoutsBoosterSystem;

        protected readonly TutorialSystem TutorialSystem;

        [Inject] protected ServerTimeController _serverTimeController;
        /// <summary>
        /// Zenject fills this field after construction, not through the constructor; it is read
        /// only inside the video callback.
        /// </summary>
        [Inject] private SaveSystem _saveSystem;

        public BoostersSystem(
            VideoAdSystem videoAdSystem,
            BusBoosterSystem busBoosterSystem,
            ShopsBoosterSystem shopsBoosterSystem,
            CheckoutsBoosterSystem checkoutsBoosterSystem,
            TutorialSystem tutorialSystem)
        {
            VideoSystem = videoAdSystem;
            BusBoosterSystem = busBoosterSystem;
            ShopsBoosterSystem = shopsBoosterSystem;
            CheckoutsBoosterSystem = checkoutsBoosterSystem;
            TutorialSystem = tutorialSystem;
        }

        /// <summary>
        /// Only the bus has a random reward, the number of clients it brings; shops and checkouts
        /// get 0, which OnVideoWatched ignores for them anyway.
        /// </summary>
        public int CalculateRandomRewardAmount(BoosterType boosterType) => boosterType switch
        {
            BoosterType.Bus => BusBoosterSystem.CalculateRandomRewardAmount(),
            _ => 0,
        };

        /// <summary>
        /// Each subsystem answers true only when its cooldown has elapsed, its queue condition
        /// holds, and no offer is already showing.
        /// </summary>
        public bool CanMakeBoosterAvailable(BoosterType boosterType) => boosterType switch
        {
            BoosterType.Bus => BusBoosterSystem.CanBecomeAvailable,
            BoosterType.Shops => ShopsBoosterSystem.CanBecomeAvailable,
            BoosterType.Checkouts => CheckoutsBoosterSystem.CanBecomeAvailable,
            _ => false,
        };

        public bool IsBoosterAvailable(BoosterType boosterType) => boosterType switch
        {
            BoosterType.Bus => BusBoosterSystem.IsBoosterAvailable,
            BoosterType.Shops => ShopsBoosterSystem.IsBoosterAvailable,
            BoosterType.Checkouts => CheckoutsBoosterSystem.IsBoosterAvailable,
            _ => false,
        };

        /// <summary>
        /// Derived from GetRemainingTime, which has no bus case, so this is always false for the
        /// bus even while a bus is on the map.
        /// </summary>
        public bool IsBoosterActive(BoosterType boosterType) => GetRemainingTime(boosterType) > 0;

        public float GetRemainingTime(BoosterType boosterType) => boosterType switch
        {
            BoosterType.Shops => ShopsBoosterSystem.BoosterRemainingTime,
            BoosterType.Checkouts => CheckoutsBoosterSystem.BoosterRemainingTime,
            _ => 0.0f,
        };

        /// <summary>
        /// Delay minus elapsed time, so it goes negative once the cooldown is over, e.g. delay 60
        /// with 75 elapsed gives -15.
        /// </summary>
        public float GetTimeForNextBooster(BoosterType boosterType) => boosterType switch
        {
            BoosterType.Bus => BusBoosterSystem.TimeForNextBus,
            BoosterType.Shops => ShopsBoosterSystem.TimeForNextBooster,
            BoosterType.Checkouts => CheckoutsBoosterSystem.TimeForNextBooster,
            _ => 0.0f,
        };

        /// <summary>
        /// Unlisted booster types are silently ignored here and in DismissBooster.
        /// </summary>
        public void MakeBoosterAvailable(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.Bus:
                    BusBoosterSystem.MakeAvailable();
                    break;
                case BoosterType.Shops:
                    ShopsBoosterSystem.MakeAvailable();
                    break;
                case BoosterType.Checkouts:
                    CheckoutsBoosterSystem.MakeAvailable();
                    break;
            }
        }

        /// <summary>
        /// rewardAmount is expected to come from CalculateRandomRewardAmount beforehand; only the
        /// bus uses it.
        /// </summary>
        public void WatchVideoForBooster(BoosterType boosterType, int rewardAmount)
        {
            VideoUtil.Instance.PlayVideo(VideoType.Normal_BOOSTERS, (isSuc) =>
            {
                if (!isSuc)
                {
                    // A failed or unfinished video dismisses the offer, which restarts the
                    // subsystem's cooldown with a fresh random delay.
                    DismissBooster(boosterType);
                }
                else
                {
                    // The local save runs before the booster effect is applied.
                    this._saveSystem.LocalSave();
                    OnVideoWatched(boosterType, rewardAmount);
                }
            }, true);
        }

        public void DismissBooster(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.Bus:
                    BusBoosterSystem.Dismiss();
                    break;
                case BoosterType.Shops:
                    ShopsBoosterSystem.Dismiss();
                    break;
                case BoosterType.Checkouts:
                    CheckoutsBoosterSystem.Dismiss();
                    break;
            }
        }

        /// <summary>
        /// Must run before Tick, MakeAvailable or any query, because each subsystem loads its
        /// static booster data here and the other members read it.
        /// </summary>
        public void Init()
        {
            BusBoosterSystem.Init();
            ShopsBoosterSystem.Init();
            CheckoutsBoosterSystem.Init();
        }

        public void Tick(float deltaTime)
        {
            BusBoosterSystem.Tick(deltaTime);
            ShopsBoosterSystem.Tick(deltaTime);
            CheckoutsBoosterSystem.Tick(deltaTime);
        }

        /// <summary>
        /// The bus spawns rewardAmount clients; shops and checkouts start a timed boost whose
        /// length comes from their own static data.
        /// </summary>
        private void OnVideoWatched(BoosterType boosterType, int rewardAmount)
        {
            switch (boosterType)
            {
                case BoosterType.Bus:
                    BusBoosterSystem.SpawnBus(rewardAmount);
                    break;
                case BoosterType.Shops:
                    ShopsBoosterSystem.Boost();
                    break;
                case BoosterType.Checkouts:
                    CheckoutsBoosterSystem.Boost();
                    break;
            }
        }
    }

    /// <summary>
    /// Carries which booster's effect has just begun; published by the subsystems from SpawnBus and
    /// Boost.
    /// </summary>
    public class BoosterStartedEvent : Zaltanix.Messaging.IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterStartedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
