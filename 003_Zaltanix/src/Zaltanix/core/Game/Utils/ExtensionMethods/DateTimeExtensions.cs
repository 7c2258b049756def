using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    /// <summary>
    /// Dates as the server sends them: whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static class DateTimeExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int ToTimestamp(this DateTime date)
        {
            return (int)(date - Epoch).TotalSeconds;
        }

        public static DateTime ToDate(this int timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }

        /// <summary>
        /// The day of the week's first day on or before the date, at the same time of day.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.AddDays(-diff);
        }
    }
}
