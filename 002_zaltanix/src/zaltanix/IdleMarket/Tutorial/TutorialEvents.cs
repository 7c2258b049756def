/*
 * Routes global message-bus events to the tutorial system. The constructor subscribes one handler
 * per event type. Each handler wraps a TutorialSystem method in OnEventReceived, which casts the
 * payload and forwards it only while the controller reports that a tutorial is playing.
 * Money-added events are the one exception and are forwarded even when no tutorial runs.
 * Subscriptions are made once, at construction, and nothing here removes them.
 */
using Zaltanix.IdleMarket.Events;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using System;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialEvents
    {
        protected TutorialSystem TutorialSystem { get; private set; }
        protected IMessageBusGlobalSubscriber MessageBus { get; private set; }

        public TutorialEvents(
            IMessageBusGlobalSubscriber messageBus,
            TutorialSystem tutorialSystem)
        {
            MessageBus = messageBus;
            this.TutorialSystem = tutorialSystem;

            // Each lambda captures the constructor's tutorialSystem argument to pick the target
            // method, while the activity check in OnEventReceived reads the TutorialSystem
            // property; both hold the same object.
            MessageBus.Subscribe<PeopleSpawnedFromCarEvent>(data => OnEventReceived<PeopleSpawnedFromCarEvent>(data, tutorialSystem.OnPeopleSpawnedFromCar));
            MessageBus.Subscribe<PeoplePayInCheckoutEvent>(data => OnEventReceived<PeoplePayInCheckoutEvent>(data, tutorialSystem.OnPeoplePayInCheckout));
            MessageBus.Subscribe<MenuOpenedEvent>(data => OnEventReceived<MenuOpenedEvent>(data, tutorialSystem.OnMenuOpened));
            MessageBus.Subscribe<MenuClosedEvent>(data => OnEventReceived<MenuClosedEvent>(data, tutorialSystem.OnMenuClosed));
            MessageBus.Subscribe<ProductUpgradedEvent>(data => OnEventReceived<ProductUpgradedEvent>(data, tutorialSystem.OnProductUpgraded));
            MessageBus.Subscribe<ParkingUpgradedEvent>(data => OnEventReceived<ParkingUpgradedEvent>(data, tutorialSystem.OnParkingUpgraded));
            MessageBus.Subscribe<ParkingMarketingUpgradedEvent>(data => OnEventReceived<ParkingMarketingUpgradedEvent>(data, tutorialSystem.OnParkingMarketingUpgraded));
            MessageBus.Subscribe<HireEmployeeEvent>(data => OnEventReceived<HireEmployeeEvent>(data, tutorialSystem.OnEmployeeHire));
            MessageBus.Subscribe<MoneyVanClaimedEvent>(data => OnEventReceived<MoneyVanClaimedEvent>(data, tutorialSystem.OnMoneyVanClaimed));
            // Passing false skips the activity check, so the system sees every money change,
            // including those made before or between tutorials.
            MessageBus.Subscribe<MoneyAddedEvent>(data => OnEventReceived<MoneyAddedEvent>(data, tutorialSystem.OnMoneyAdded, false));
            MessageBus.Subscribe<ShopBuildEvent>(data => OnEventReceived<ShopBuildEvent>(data, tutorialSystem.OnShopBuild));
            MessageBus.Subscribe<PeopleBuyProductStartedEvent>(data => OnEventReceived<PeopleBuyProductStartedEvent>(data, tutorialSystem.OnPeopleStartsBuyingProduct));
            MessageBus.Subscribe<PeopleBuyTicketEvent>(data => OnEventReceived<PeopleBuyTicketEvent>(data, tutorialSystem.OnPeopleBuysTicket));
            MessageBus.Subscribe<PeopleBuyProductFinishedEvent>(data => OnEventReceived<PeopleBuyProductFinishedEvent>(data, tutorialSystem.OnPeopleFinishesBuyingProduct));
            MessageBus.Subscribe<PeopleCheckoutStartedEvent>(data => OnEventReceived<PeopleCheckoutStartedEvent>(data, tutorialSystem.OnPeopleCheckoutStarted));
            MessageBus.Subscribe<PeopleCheckoutFinishedEvent>(data => OnEventReceived<PeopleCheckoutFinishedEvent>(data, tutorialSystem.OnPeopleCheckoutFinished));
            MessageBus.Subscribe<RadioTabSelectedEvent>(data => OnEventReceived<RadioTabSelectedEvent>(data, tutorialSystem.OnRadioTabSelected));
            MessageBus.Subscribe<CampaignPurchasedEvent>(data => OnEventReceived<CampaignPurchasedEvent>(data, tutorialSystem.OnCampaignPurchased));
            MessageBus.Subscribe<EvolutionTutorialFinishedEvent>(data => OnEventReceived<EvolutionTutorialFinishedEvent>(data, tutorialSystem.OnEvolutionTutorialFinished));
        }

        /// <summary>
        /// Shared gate for all subscriptions: downcasts the bus payload to the handler's type and
        /// invokes the handler. If sendOnlyToActiveTutorials is true and no tutorial is playing,
        /// the event is dropped.
        /// </summary>
        private void OnEventReceived<T>(IMessageBusEvent eventData, Action<T> action, bool sendOnlyToActiveTutorials = true)
            where T : IMessageBusEvent
        {
            // The cast relies on the bus handing each subscription only its own event type; any
            // other payload would raise InvalidCastException here, before the gate is checked.
            T data = (T)eventData;

            if (sendOnlyToActiveTutorials == false || TutorialSystem.Controller.IsPlayingAnyTutorial)
            {
                action.Invoke(data);
            }
        }
    }
}
