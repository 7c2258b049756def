/*
 * Turns second counts into text. Split does the shared work: it walks units from maxUnit down to
 * minUnit, takes whole units by integer division and carries the remainder. The callers format
 * those pairs as short parts, long words or zero-padded clock fields. The float overloads truncate
 * toward zero and reuse the int versions.
 */
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public enum TIME_UNIT
    {
        SECONDS,
        MINUTES,
        HOURS,
        DAYS
    }

    public static class TimeExtensionsUtil
    {
        /// <summary>
        /// These arrays are indexed by TIME_UNIT value, so the enum order must match them.
        /// </summary>
        private static readonly int[] SecondsPerUnit = { 1, 60, 3600, 86400 };
        private static readonly string[] ShortNames = { "s", "m", "h", "d" };
        private static readonly string[] LongNames = { "second", "minute", "hour", "day" };

        public static string GetTimeUnitShortName(int amount, TIME_UNIT unit)
        {
            return ShortNames[(int)unit];
        }

        /// <summary>
        /// Seconds as "1d 2h 3m", from the largest unit down, between maxUnit and minUnit and at
        /// most maxUnits parts (-1 for no limit). Zero parts are skipped.
        /// </summary>
        public static string ToShortReadableTime(this int seconds, int maxUnits = 2, TIME_UNIT minUnit = TIME_UNIT.SECONDS, TIME_UNIT maxUnit = TIME_UNIT.DAYS)
        {
            var parts = new List<string>();
            foreach (var part in Split(seconds, minUnit, maxUnit))
            {
                // Parts beyond maxUnits are dropped, not rounded: 90061 seconds with the default 2
                // gives 1d 1h, losing 1m 1s.
                if (part.Value > 0 && (maxUnits < 0 || parts.Count < maxUnits))
                {
                    parts.Add(part.Value + ShortNames[(int)part.Key]);
                }
            }

            // Reached for zero or negative input, or when everything falls below minUnit: 30
            // seconds with minUnit MINUTES gives 0m.
            if (parts.Count == 0)
            {
                return "0" + ShortNames[(int)minUnit];
            }

            return string.Join(" ", parts);
        }

        public static string ToShortReadableTime(this float seconds, int maxUnits = 2, TIME_UNIT minUnit = TIME_UNIT.SECONDS, TIME_UNIT maxUnit = TIME_UNIT.DAYS)
        {
            return ((int)seconds).ToShortReadableTime(maxUnits, minUnit, maxUnit);
        }

        /// <summary>
        /// Seconds as "1 day 2 hours 3 minutes 4 seconds".
        /// </summary>
        public static string ToLongReadableTime(this int seconds)
        {
            var parts = new List<string>();
            foreach (var part in Split(seconds, TIME_UNIT.SECONDS, TIME_UNIT.DAYS))
            {
                if (part.Value > 0)
                {
                    // The plural s is added only above 1, so 1 hour but 2 hours.
                    parts.Add(part.Value + " " + LongNames[(int)part.Key] + (part.Value > 1 ? "s" : ""));
                }
            }

            if (parts.Count == 0)
            {
                return "0 " + LongNames[0] + "s";
            }

            return string.Join(" ", parts);
        }

        /// <summary>
        /// Seconds as a clock, "01:02:03", with one two-digit field per unit from maxUnit down to
        /// minUnit. Negative times show as zero.
        /// </summary>
        public static string ToCronometer(this int seconds, TIME_UNIT maxUnit, TIME_UNIT minUnit)
        {
            var parts = new List<string>();
            // Negative input is clamped first, because integer division would give negative
            // fields; the top field is not capped, so with maxUnit HOURS 90000 seconds gives
            // 25:00:00.
            foreach (var part in Split(seconds < 0 ? 0 : seconds, minUnit, maxUnit))
            {
                parts.Add(part.Value.ToString("00"));
            }

            return string.Join(":", parts);
        }

        public static string ToCronometer(this float seconds, TIME_UNIT maxUnit, TIME_UNIT minUnit)
        {
            return ((int)seconds).ToCronometer(maxUnit, minUnit);
        }

        private static List<KeyValuePair<TIME_UNIT, int>> Split(int seconds, TIME_UNIT minUnit, TIME_UNIT maxUnit)
        {
            var parts = new List<KeyValuePair<TIME_UNIT, int>>();
            int remaining = seconds;
            // Seconds below minUnit are discarded, not rounded: 119 with minUnit MINUTES gives 1;
            // if minUnit is above maxUnit, the list comes back empty.
            for (int unit = (int)maxUnit; unit >= (int)minUnit; unit--)
            {
                int value = remaining / SecondsPerUnit[unit];
                remaining -= value * SecondsPerUnit[unit];
                parts.Add(new KeyValuePair<TIME_UNIT, int>((TIME_UNIT)unit, value));
            }

            return parts;
        }
    }
}
