using zaltanix.buildings;
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Base.Events
{
    /// <summary>
    /// Sent when a building's construction or upgrade ends.
    /// </summary>
    public class BuildingFinishedEvent : IMessageBusEvent
    {
        public Building building;
    }
}
