// Stand-in for Fabric's Answers SDK: records the events it is sent.
using System.Collections.Generic;

namespace Fabric.Answers
{
    /// <summary>
    /// Events only go into SentEvents here, and customAttributes are ignored; Fabric's Answers
    /// sends each event with its attributes to its service.
    /// </summary>
    public static class Answers
    {
        public static readonly List<string> SentEvents = new List<string>();

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            SentEvents.Add("custom:" + eventName);
        }

        public static void LogPurchase(decimal? price, string currency, bool? success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes)
        {
            SentEvents.Add("purchase:" + itemId + ":" + price + ":" + currency);
        }

        public static void LogLevelEnd(string level, double? score, bool? success, Dictionary<string, object> customAttributes = null)
        {
            SentEvents.Add("levelEnd:" + level + ":" + score);
        }

        public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes = null)
        {
            SentEvents.Add("login:" + method);
        }

        public static void LogStartCheckout(decimal? totalPrice, string currency, int? itemCount, Dictionary<string, object> customAttributes)
        {
            SentEvents.Add("checkout:" + totalPrice + ":" + currency);
        }

        public static void LogRating(int? rating, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes)
        {
            SentEvents.Add("rating:" + rating + ":" + contentId);
        }
    }
}
