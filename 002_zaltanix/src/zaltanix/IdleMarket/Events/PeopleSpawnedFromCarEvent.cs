/*
 * Bus event that pairs a spawned customer's controller with the car that customer came out of.
 */
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.People;
using Zaltanix.Messaging;

namespace Zaltanix.IdleMarket.Events
{
    public class PeopleSpawnedFromCarEvent : IMessageBusEvent
    {
        /// <summary>
        /// Both references are set only by the constructor; the private setters keep subscribers
        /// from changing them.
        /// </summary>
        public PeopleController People { get; private set; }
        public CarController Car { get; private set; }

        public PeopleSpawnedFromCarEvent(PeopleController people, CarController car) : base() 
        {
            People = people;
            Car = car;
        }
    }
}
