using UnityEngine;

namespace zaltanix.localpushnotification
{
    /// <summary>
    /// A scene component that says which local notifications the device should show while the
    /// game is away.
    /// </summary>
    public abstract class LocalPushNotificationGenerator : MonoBehaviour
    {
        public abstract PendingNotification[] GenerateNotifications();
    }
}
