/*
 * Assertion helpers that compare values, return the comparison result and report failures as
 * ASSERTION_FAILED analytics events with expected value, received value and stack trace. The
 * EErrorMode argument decides what counts as a failure: OnFalse fails when the comparison is
 * false, any other mode fails when it is true and usually prefixes the expected text with "Not ".
 * Reporting is gated by AssertionSystemSettings and compiled only for Android or iOS. Debug builds
 * also listen to Unity's log and show a popup for exceptions, so Initialize and Dispose must both
 * run to pair the subscription.
 */
using System.Diagnostics;
using Zaltanix.Core.Analytics;
using UnityEngine;
using Zenject;
using ErrorEvent = Zaltanix.Core.Analytics.ErrorEvent;

namespace Zaltanix.Frameworks.Assertion.Systems
{
    public class AssertionSystem : IAssertionSystem, IInitializable, System.IDisposable
    {
        private readonly AssertionSystemSettings _settings;
        private readonly IAnalyticsProvider _analyticsProvider;

        public AssertionSystem(AssertionSystemSettings setting, IAnalyticsProvider analyticsProvider)
        {
            _settings = setting;
            _analyticsProvider = analyticsProvider;
        }

        public void Initialize()
        {
            // The same isDebugBuild check in Dispose keeps subscribe and unsubscribe paired.
            if (UnityEngine.Debug.isDebugBuild)
            {
                Application.logMessageReceived += OnUnityLogSent;
            }
        }

        public void Dispose()
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                Application.logMessageReceived -= OnUnityLogSent;
            }
        }

        /// <summary>
        /// Operands typed object are compared with ==, which checks references, not Equals; the
        /// typed overloads below compare values.
        /// </summary>
        public bool IsEqual(object expected, object received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = expected == received;

            var expectedString = expected == null ? "null" : expected.ToString();
            var receivedString = received == null ? "null" : received.ToString();

            var expectedResultString = errorMode == EErrorMode.OnFalse ? expectedString : "Not " + expectedString;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, receivedString, errorMessage);

            // The returned value is always the raw comparison; the mode only changes when a report
            // is sent.
            return result;
        }

        public bool IsEqual(int expected, int received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = expected == received;

            // E.g. OnFalse with expected 3 and received 5 gives result false, so a failure is sent
            // with "3" and "5"; in the other mode, 3 and 3 give result true, which flips into a
            // failure reported with "Not 3".
            var expectedResultString = errorMode == EErrorMode.OnFalse ? expected.ToString() : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received.ToString(), errorMessage);

            return result;
        }

        public bool IsEqual(float expected, float received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            // Mathf.Approximately treats values within a tiny tolerance as equal instead of
            // requiring exact float equality.
            var result = Mathf.Approximately(expected, received);

            var expectedResultString = errorMode == EErrorMode.OnFalse ? expected.ToString() : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received.ToString(), errorMessage);

            return result;
        }

        public bool IsEqual(string expected, string received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = expected == received;

            // A null expected string becomes just "Not " in the other mode, since concatenation
            // treats null as empty.
            var expectedResultString = errorMode == EErrorMode.OnFalse ? expected : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received, errorMessage);

            return result;
        }

        public bool IsNotEqual(object expected, object received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            // Reference inequality, as in the object overload of IsEqual.
            var result = expected != received;

            var expectedString = expected == null ? "Not null" : "Not " + expected.ToString();
            var receivedString = received == null ? "null" : received.ToString();

            var exceptedResult = string.Empty;

            if (expected != null)
            {
                exceptedResult = errorMode == EErrorMode.OnFalse ? expectedString : "Not " + expectedString;
            }
            else
            {
                // With a null expected there is no value to print, so the text is "Not null" in
                // OnFalse mode and "null" otherwise.
                exceptedResult = errorMode == EErrorMode.OnFalse ? "Not null" : "null";
            }

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, exceptedResult, receivedString, errorMessage);

            return result;
        }

        public bool IsNotEqual(int expected, int received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = expected != received;

            var expectedString = errorMode == EErrorMode.OnFalse ? expected.ToString() : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedString, received.ToString(), errorMessage);

            return result;
        }

        public bool IsNotEqual(float expected, float received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = !Mathf.Approximately(expected, received);

            var expectedResultString = errorMode == EErrorMode.OnFalse ? expected.ToString() : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, "NOT " + expectedResultString, received.ToString(), errorMessage);

            return result;
        }

        public bool IsNotEqual(string expected, string received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = expected != received;

            var expectedResultString = errorMode == EErrorMode.OnFalse ? expected : "Not " + expected;

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received, errorMessage);

            return result;
        }

        public bool IsTrue(bool received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = received == true;

            // The expected text names the value that would pass: "true" in OnFalse mode, where
            // false fails, and "false" otherwise, where true fails.
            var expectedResultString = errorMode == EErrorMode.OnFalse ? "true" : "false";

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received.ToString(), errorMessage);

            return result;
        }

        public bool IsFalse(bool received, string errorMessage = "Failed Assertion", EErrorMode errorMode = EErrorMode.OnFalse)
        {
            var result = received == false;

            var expectedResultString = errorMode == EErrorMode.OnFalse ? "false" : "true";

            SendAnalyticIfFailed(errorMode == EErrorMode.OnFalse ? result : !result, expectedResultString, received.ToString(), errorMessage);

            return result;
        }

        /// <summary>
        /// Only exceptions open a popup; errors, warnings and plain logs are ignored.
        /// </summary>
        private void OnUnityLogSent(string logString, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                ShowNotification("Error", logString + "\nStack: " + stackTrace);
            }
        }

        /// <summary>
        /// Calls compile only in development builds or the editor; a false result shows a popup
        /// with the same expected, received and stack details that analytics gets.
        /// </summary>
        [Conditional("DEVELOPMENT_BUILD")]
        [Conditional("UNITY_EDITOR")]
        private void ShowNotificationIfFailed(bool result, string expected, string received, string errorMessage = "")
        {
            if (result == false)
            {
                var stacktrace = UnityEngine.StackTraceUtility.ExtractStackTrace();

                var message = errorMessage + "\nExpected: " + expected + "\nReceived: " + received + "\nStack: " + stacktrace;

                ShowNotification("Failed Assertion", message);
            }
        }

        /// <summary>
        /// Does nothing unless ShowPopupOnError is set.
        /// </summary>
        private void ShowNotification(string title, string message)
        {
            if (_settings.ShowPopupOnError)
            {
                DoozyUI.UIManager.ShowNotification("ErrorNotification", -1f, true, title, message);

                // After the notification is shown, the first UINotification found in the scene is
                // stretched over its parent: anchors run from 0 to 1, and zero offset and size
                // delta remove any margins.
                var notification = GameObject.FindObjectOfType<DoozyUI.UINotification>();
                var rectTransform = notification.GetComponent<RectTransform>();
                var parent = notification.transform.parent.GetComponent<RectTransform>();

                rectTransform.anchoredPosition = new Vector2(0, 0);
                rectTransform.anchorMin = Vector2.zero;
                rectTransform.anchorMax = Vector2.one;
                rectTransform.sizeDelta = Vector2.zero;
            }
        }

        /// <summary>
        /// With neither symbol defined, every call to this method is removed, so assertions send no
        /// analytics in those builds.
        /// </summary>
        [Conditional("UNITY_ANDROID")]
        [Conditional("UNITY_IOS")]
        private void SendAnalyticIfFailed(bool result, string expected, string received, string errorMessage = "")
        {
            if (result == false)
            {
                if (_settings.SendAnalyticOnError == true)
                {
                    // The trace is captured only inside the failure branch, so passing checks
                    // don't pay for it.
                    var stacktrace = StackTraceUtility.ExtractStackTrace();

                    var message = errorMessage + "\nExpected: " + expected + " Received: " + received + "\nStack: " + stacktrace;

                    // Each failure becomes one ErrorEvent of Debug severity named
                    // ASSERTION_FAILED, with the built text as its message.
                    ErrorEvent errorEvent = new ErrorEvent("ASSERTION_FAILED", ErrorEvent.ESeverity.Debug, message);
                    _analyticsProvider.SendEvent(errorEvent);
                }
            }
        }
    }

    /// <summary>
    /// Serializable so Unity can store these switches; both default to true.
    /// </summary>
    [System.Serializable]
    public class AssertionSystemSettings
    {
        public bool ShowPopupOnError = true;
        public bool SendAnalyticOnError = true;
    }
}
