namespace zaltanix.localpushnotification
{
    /// <summary>
    /// Gives the reminders to schedule when the game goes to the background.
    /// </summary>
    public abstract class LocalPushNotificationGenerator
    {
        public abstract PendingNotification[] GenerateNotifications();
    }
}
