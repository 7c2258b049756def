namespace zaltanix.localpushnotification
{
    /// <summary>
    /// A local notification due delaySeconds from now; trackingType names it for analytics.
    /// </summary>
    public class PendingNotification
    {
        public string title;
        public string subtitle;
        public string description;
        public string trackingType;
        public double delaySeconds;
        public int notificationId;
        public bool repeat;

        public PendingNotification(string title, string subtitle, string description, string trackingType, double delaySeconds, int notificationId, bool repeat)
        {
            this.title = title;
            this.subtitle = subtitle;
            this.description = description;
            this.trackingType = trackingType;
            this.delaySeconds = delaySeconds;
            this.notificationId = notificationId;
            this.repeat = repeat;
        }
    }
}
