namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// Published when an offered booster is turned down or its video is not watched.
    /// </summary>
    public class BoosterDismissedEvent : Zaltanix.Messaging.IMessageBusEvent
    {
        public readonly BoosterType BoosterType;

        public BoosterDismissedEvent(BoosterType boosterType)
        {
            BoosterType = boosterType;
        }
    }
}
