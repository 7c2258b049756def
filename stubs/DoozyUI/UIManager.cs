// Stand-in for DoozyUI's UIManager (the package is not available here): a scene component whose static calls find UIElements by name among loaded objects, show and hide them, and show notifications.
using System.Collections.Generic;
using UnityEngine;

namespace DoozyUI
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Every loaded UIElement with that name (active or not), optionally of one category.
        /// </summary>
        public static List<UIElement> GetUiElements(string elementName, string elementCategory = null)
        {
            var list = new List<UIElement>();
            foreach (var e in Object.FindObjectsOfType<UIElement>(true))
                if (e.elementName == elementName && (elementCategory == null || e.elementCategory == elementCategory)) list.Add(e);
            return list;
        }

        public static void ShowUiElement(string elementName, bool instantAction = false) => ShowUiElement(elementName, null, instantAction);
        public static void ShowUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (var e in GetUiElements(elementName, elementCategory)) e.Show(instantAction);
        }

        public static void HideUiElement(string elementName, bool instantAction = false) => HideUiElement(elementName, null, instantAction);
        public static void HideUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (var e in GetUiElements(elementName, elementCategory)) e.Hide(instantAction);
        }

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
