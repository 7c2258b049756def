/*
 * Shows native Android alerts through the Prime31 Etcetera plugin, with the text looked up by key
 * in the UI category of Language. The two preset alerts fetch their strings and pass them to the
 * one-button or two-button ShowAlert overload.
 */
using System;

using Prime31;
using UnityEngine;

namespace Zaltanix.Core.Game.Utils {
    public class NativeAlert {
        public static void ShowDisconnectionAlert(Action<string> buttonCallback) {
            var alertTitle = Language.Get("UI_DISCONNECTION_ALERT_TITLE", "UI");
            var alertMessage = Language.Get("UI_DISCONNECTION_ALERT_MESSAGE", "UI");
            var alertButton = Language.Get("UI_DISCONNECTION_ALERT_RETRY_BUTTON", "UI");

            ShowAlert(alertTitle, alertMessage, alertButton, buttonCallback);
        }

        public static void ShowQuitAlert(Action<string> buttonCallback) {
            var alertTitle = Language.Get("UI_QUIT_ALERT_TITLE", "UI");
            var alertMessage = Language.Get("UI_QUIT_ALERT_MESSAGE", "UI");
            var acceptButton = Language.Get("UI_QUIT_ALERT_POSITIVE_BUTTON", "UI");
            var cancelButton = Language.Get("UI_QUIT_ALERT_NEGATIVE_BUTTON", "UI");

            ShowAlert(alertTitle, alertMessage, acceptButton, cancelButton, buttonCallback); 
        }
	
        /// <summary>
        /// Each call adds the callback to the static alertButtonClickedEvent. The callback stays
        /// subscribed until ClearAlertCallback removes it, and while it is subscribed it runs for
        /// every alert button click.
        /// </summary>
        public static void ShowAlert(string alertTitle, string alertMessage, string alertButton, Action<string> buttonCallback) {
            UnityEngine.Debug.LogWarning("ShowAlert");
            EtceteraAndroidManager.alertButtonClickedEvent += buttonCallback;
            EtceteraAndroid.showAlert(alertTitle, alertMessage, alertButton);
        }
		
        public static void ShowAlert(string alertTitle, string alertMessage, string acceptButton, string cancelButton, Action<string> buttonCallback) {
            UnityEngine.Debug.LogWarning("ShowAlert");

            EtceteraAndroidManager.alertButtonClickedEvent += buttonCallback;
            EtceteraAndroid.showAlert(alertTitle, alertMessage, acceptButton, cancelButton);
        }

        /// <summary>
        /// Removal only takes effect for the same or an equal delegate to the one given to
        /// ShowAlert.
        /// </summary>
        public static void ClearAlertCallback(Action<string> buttonCallback) {
            EtceteraAndroidManager.alertButtonClickedEvent -= buttonCallback;
        }
    }
}
