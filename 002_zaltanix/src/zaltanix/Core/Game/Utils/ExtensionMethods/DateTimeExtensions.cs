using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    /// <summary>
    /// Timestamps are whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int ToTimestamp(this DateTime date)
        {
            return (int)(date.ToUniversalTime() - Epoch).TotalSeconds;
        }

        public static DateTime ToDateTime(this int timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }

        public static DateTime ToDate(this int timestamp)
        {
            return timestamp.ToDateTime();
        }

        /// <summary>
        /// The same time of day on the latest startOfWeek day not after the date.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.AddDays(-diff);
        }
    }
}
