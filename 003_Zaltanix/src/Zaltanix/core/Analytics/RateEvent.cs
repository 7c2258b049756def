/*
 * App rating analytics event whose content id and type are both fixed to APP_RATE.
 */
namespace Zaltanix.Core.Analytics {
    public class RateEvent : IEvent {
        public readonly string contentId;
        public readonly string contentType;
        public readonly float ratingValue;
        public readonly float maxRatingValue;

        /// <summary>
        /// The maximum comes first, so new RateEvent(5, 3) records 3 out of 5; with no arguments it
        /// records 5 out of 5.
        /// </summary>
        public RateEvent(float newMaxRatingValue = 5.0f, float newRatingValue = 5.0f ) {
            contentId = "APP_RATE";
            contentType = "APP_RATE";
            ratingValue = newRatingValue;
            maxRatingValue = newMaxRatingValue;
        }
    }
}
