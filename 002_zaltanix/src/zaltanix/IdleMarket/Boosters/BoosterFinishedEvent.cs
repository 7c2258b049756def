namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// Published when a booster's effect ends.
    /// </summary>
    public class BoosterFinishedEvent : Zaltanix.Messaging.IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterFinishedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
