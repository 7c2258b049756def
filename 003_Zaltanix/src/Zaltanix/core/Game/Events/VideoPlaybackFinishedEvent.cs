/*
 * Message-bus event carrying whether a finished video playback was rewarded, plus today's and the
 * total video count.
 */
using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Events
{
    public class VideoPlaybackFinishedEvent : IMessageBusEvent
    {
        public bool rewarded;
        public int videoCountToday;
        public int videoCountTotal;

        public VideoPlaybackFinishedEvent(bool rewarded, int today, int total)
        {
            this.rewarded = rewarded;
            videoCountToday = today;
            videoCountTotal = total;
        }
    }
}
