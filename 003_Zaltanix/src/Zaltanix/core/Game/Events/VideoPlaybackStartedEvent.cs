/*
 * Message-bus event carrying today's and the total video count, filled in that order from the
 * constructor.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Events
{
    public class VideoPlaybackStartedEvent : IMessageBusEvent
    {
        public int videoCountToday;
        public int videoCountTotal;

        public VideoPlaybackStartedEvent(int today, int total)
        {
            videoCountToday = today;
            videoCountTotal = total;
        }
    }
}
