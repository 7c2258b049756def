/*
 * Lets Newtonsoft.Json store anti-cheat obscured ints, floats, bools and strings, plus Nullable
 * forms of the first three, as plain JSON strings. The serializer calls CanConvert first and then
 * routes writes to WriteJson and reads to ReadJson. ReadJson chooses its parse by the requested
 * target type, not by the kind of token it finds.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

namespace zaltanix.json
{
    /// <summary>
    /// Writes obscured values as their invariant-culture text, always as a JSON string. An
    /// ObscuredInt of 42 becomes "42". Reading parses that text back into the obscured type.
    /// </summary>
    public class ACTJsonConverter : JsonConverter
    {
        /// <summary>
        /// Accepts the three obscured value types with their Nullable wrappers, and ObscuredString
        /// without one. Any other type returns false, so other converters or the default handling
        /// deal with it.
        /// </summary>
        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof(ObscuredInt) || objectType == typeof(Nullable<ObscuredInt>)) {
                return true;
            } else if (objectType == typeof(ObscuredFloat) || objectType == typeof(Nullable<ObscuredFloat>)) {
                return true;
            } else if (objectType == typeof(ObscuredBool) || objectType == typeof(Nullable<ObscuredBool>)) {
                return true;
            } else if (objectType == typeof(ObscuredString)) {
                return true;
            }

            return false;
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            if ( (value is ObscuredInt) || (value is ObscuredFloat) || (value is ObscuredBool) || (value is ObscuredString))
            {
                // The invariant culture keeps a float such as 1.5 written as "1.5" on any device
                // locale, which matches the invariant parse used for floats in ReadJson.
                string serialized = Convert.ToString (value, CultureInfo.InvariantCulture);
                writer.WriteValue (serialized);
            }
            else
            {
                throw new Exception ("Unexpected value when converting object. Expected ObscuredType");
            }
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes null only when the target type is a Nullable wrapper.
            if (reader.TokenType == JsonToken.Null && Nullable.GetUnderlyingType (objectType) != null) {
                return null;
            }
            if (objectType == typeof(ObscuredInt) || objectType == typeof(Nullable<ObscuredInt>)) {
                return (ObscuredInt)int.Parse (reader.Value.ToString ());
            } else if (objectType == typeof(ObscuredFloat) || objectType == typeof(Nullable<ObscuredFloat>)) {
                return (ObscuredFloat)float.Parse (Convert.ToString (reader.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            } else if (objectType == typeof(ObscuredBool) || objectType == typeof(Nullable<ObscuredBool>)) {
                return (ObscuredBool)bool.Parse (reader.Value.ToString ());
            } else if (objectType == typeof(ObscuredString)) {
                // A null token leaves str as null, so a null ObscuredString reads back as null.
                ObscuredString str = null;
                if (reader.Value != null) {
                    str = (ObscuredString)reader.Value.ToString ();
                }
                return str;
            } else {
                return null;
            }
        }
    }
}
