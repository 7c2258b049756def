using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member of that name (any case), or the default for a text that names none.
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, true, out result))
            {
                return defaultValue;
            }
            return result;
        }
    }
}
