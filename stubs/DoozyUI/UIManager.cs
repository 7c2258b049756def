// Stand-in for DoozyUI's UIManager (the package is not available here).
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        /// <summary>
        /// Shows a notification object named after its template, under the notifications' canvas.
        /// </summary>
        public static void ShowNotification(string notificationName, float lifetime, bool addToNotificationQueue, string title, string message)
        {
            GameObject canvas = GameObject.Find("NotificationCanvas") ?? new GameObject("NotificationCanvas", typeof(RectTransform));
            GameObject notification = new GameObject(notificationName, typeof(RectTransform));
            notification.transform.SetParent(canvas.transform, false);
            UINotification component = notification.AddComponent<UINotification>();
            component.title = title;
            component.message = message;
        }
    }

    public class UINotification : MonoBehaviour
    {
        public string title;
        public string message;
    }
}
