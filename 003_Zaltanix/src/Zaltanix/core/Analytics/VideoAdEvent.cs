/*
 * Analytics event for a video ad action, whose Name is always VIDEO; zone and provider are
 * optional and mutable.
 */
namespace Zaltanix.Core.Analytics {
    public class VideoAdEvent : IEvent {
        public readonly string Name;
        public VIDEO_AD_EVENT_ACTION action;
        public string zone;
        public string adProvider;

        public VideoAdEvent(VIDEO_AD_EVENT_ACTION newAction, string newZone = null, string newAdProvider = null) {
            Name = "VIDEO";
            action = newAction;
            zone = newZone;
            adProvider = newAdProvider;
        }

        /// <summary>
        /// The upper-case members alias earlier values; for example, SKIP equals Cancelled and
        /// ERROR equals NoVideos.
        /// </summary>
        public enum VIDEO_AD_EVENT_ACTION {
            Printed,
            Cancelled,
            Saw,
            Available,
            NoVideos,
            MaxVideos,
            AVAILABLE = Available,
            SKIP = Cancelled,
            END = Saw,
            ERROR = NoVideos
        }
    }
}
