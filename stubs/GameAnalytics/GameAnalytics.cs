// Stand-in for the GameAnalytics SDK: records the events it is sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public enum GAResourceFlowType { Undefined, Source, Sink }

    public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

    public class Settings
    {
        public List<string> ResourceCurrencies = new List<string>();
    }

    /// <summary>
    /// Events only go into SentEvents here; GameAnalytics sends them to its servers.
    /// </summary>
    public static class GameAnalytics
    {
        public static Settings SettingsGA = new Settings();

        public static readonly List<string> SentEvents = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            SentEvents.Add("design:" + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            SentEvents.Add("design:" + eventName + ":" + eventValue);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            SentEvents.Add("error:" + severity + ":" + message);
        }

        /// <summary>
        /// The receipt and signature are dropped here; GameAnalytics uses them to validate the
        /// Google Play purchase.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            SentEvents.Add("business:" + currency + ":" + amount + ":" + itemType + ":" + itemId);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            SentEvents.Add("resource:" + flowType + ":" + currency + ":" + amount + ":" + itemType + ":" + itemId);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score)
        {
            SentEvents.Add("progression:" + status + ":" + progression01 + ":" + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
        {
            SentEvents.Add("progression:" + status + ":" + progression01 + ":" + progression02 + ":" + score);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            SentEvents.Add("progression:" + status + ":" + progression01 + ":" + progression02 + ":" + progression03 + ":" + score);
        }
    }
}
