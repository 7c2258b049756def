/*
 * Bus event that pairs the paying customer's controller with the checkout they pay at, so
 * listeners can react to that specific customer and counter.
 */
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeoplePayInCheckoutEvent : IMessageBusEvent
    {
        /// <summary>
        /// Both references are set only by the constructor; the private setters keep subscribers
        /// from changing them.
        /// </summary>
        public PeopleController People { get; private set; }
        public CheckoutController Checkout { get; private set; }

        public PeoplePayInCheckoutEvent(PeopleController peopleController, CheckoutController checkout) : base()
        {
            People = peopleController;
            Checkout = checkout;
        }
    }
}
