using zaltanix.buildings;
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Base.Events
{
    /// <summary>
    /// Sent the first time a building is seen in the warehouse.
    /// </summary>
    public class BuildingCreatedEvent : IMessageBusEvent
    {
        public Building building;
    }
}
