// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager): native alerts.
using System;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        // The buttons of the alert on screen; none when no alert is shown.
        public static string[] shownAlertButtons { get; private set; } = new string[0];

        public static void showAlert(string title, string message, string positiveButton)
        {
            shownAlertButtons = new[] { positiveButton };
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            shownAlertButtons = new[] { positiveButton, negativeButton };
        }

        // The player presses a button of the alert on screen: the alert closes and the manager tells of the button.
        public static void PressAlertButton(string button)
        {
            if (Array.IndexOf(shownAlertButtons, button) < 0) return;
            shownAlertButtons = new string[0];
            EtceteraAndroidManager.RaiseAlertButtonClicked(button);
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;

        internal static void RaiseAlertButtonClicked(string button)
        {
            alertButtonClickedEvent?.Invoke(button);
        }
    }
}
