using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum member named by the string, or defaultValue when none matches.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
