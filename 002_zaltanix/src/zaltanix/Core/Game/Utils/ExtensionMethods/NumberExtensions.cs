using System;
using System.Globalization;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class NumberExtensions
    {
        private static readonly string[] Units = { "", "K", "M", "B", "T" };

        private static readonly NumberFormatInfo DotSeparatedFormat = new NumberFormatInfo
        {
            NumberGroupSeparator = ".",
            NumberDecimalSeparator = ","
        };

        /// <summary>
        /// The value divided down by thousands, with up to two decimals; unit receives its suffix
        /// (K, M, B, T, then aa, ab...).
        /// </summary>
        public static string ToShortUnit(this double value, out string unit)
        {
            double shortValue = Shorten(value, out unit);
            return shortValue.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As ToShortUnit, with the decimals dropped.
        /// </summary>
        public static string ToShortNoDecimalsUnit(this double value, out string unit)
        {
            double shortValue = Shorten(value, out unit);
            return Math.Floor(shortValue).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The short value followed by its unit, e.g. 1500 → "1.5K".
        /// </summary>
        public static string ToShortUnitWithUnits(this double value)
        {
            string unit;
            string shortValue = value.ToShortUnit(out unit);
            return shortValue + unit;
        }

        /// <summary>
        /// Thousands separated by dots, e.g. 1234567 → "1.234.567".
        /// </summary>
        public static string ToDotSeparated(this int value)
        {
            return value.ToString("N0", DotSeparatedFormat);
        }

        public static string ToDotSeparated(this double value, string format = "N0")
        {
            return value.ToString(format, DotSeparatedFormat);
        }

        public static string ToDotSeparated(this float value, string format = "N0")
        {
            return value.ToString(format, DotSeparatedFormat);
        }

        private static double Shorten(double value, out string unit)
        {
            int thousands = 0;
            while (Math.Abs(value) >= 1000)
            {
                value /= 1000;
                thousands++;
            }

            unit = GetUnit(thousands);
            return value;
        }

        private static string GetUnit(int thousands)
        {
            if (thousands < Units.Length)
            {
                return Units[thousands];
            }

            int index = thousands - Units.Length;
            return ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
        }
    }
}
