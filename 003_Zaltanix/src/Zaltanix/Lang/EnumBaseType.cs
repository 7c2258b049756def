using System;

namespace Zaltanix.Lang
{
    /// <summary>
    /// Reads enum values from the names the JSON data gives; a name that matches no value, or none
    /// at all, gives the enum's first value.
    /// </summary>
    public static class EnumBaseType
    {
        public static T Parse<T>(this string name) where T : struct
        {
            T value;
            if (string.IsNullOrEmpty(name) || !Enum.TryParse(name, true, out value))
            {
                return default(T);
            }
            return value;
        }

        public static T[] Parse<T>(this string[] names) where T : struct
        {
            if (names == null)
            {
                return new T[0];
            }

            T[] values = new T[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                values[i] = Parse<T>(names[i]);
            }
            return values;
        }
    }
}
