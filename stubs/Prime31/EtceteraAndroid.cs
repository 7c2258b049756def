// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager): native alerts, which no one on this machine can press.
using System;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showAlert(string title, string message, string positiveButton)
        {
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
    }
}
