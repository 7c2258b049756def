namespace zaltanix.localpushnotification
{
    /// <summary>
    /// One reminder to show after delay seconds. An id of -1 leaves the choice of id to the
    /// scheduler.
    /// </summary>
    public class PendingNotification
    {
        public readonly string title;
        public readonly string subtitle;
        public readonly string text;
        public readonly string trackingType;
        public readonly double delay;
        public readonly int id;
        public readonly bool repeats;

        public PendingNotification(string title, string subtitle, string text, string trackingType, double delay, int id, bool repeats)
        {
            this.title = title;
            this.subtitle = subtitle;
            this.text = text;
            this.trackingType = trackingType;
            this.delay = delay;
            this.id = id;
            this.repeats = repeats;
        }
    }
}
