/*
 * Converts haxe.root.Array to and from JSON arrays. Writing copies each element by index into a
 * JArray, and reading lets the serializer build an object array, which is then wrapped in a new
 * haxe.root.Array.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace zaltanix.json
{
    public class HaxeConverter : JsonConverter
    {
        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof(haxe.root.Array)) {
                return true;
            }
            return false;
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is haxe.root.Array)
            {
                JArray arr = new JArray ();
                haxe.root.Array array = (haxe.root.Array) value;
                for (int i = 0; i < array.length; i++) 
                {
                    // Each element is wrapped directly as a JValue rather than passed back through
                    // the serializer, so no other converters are applied to the elements.
                    JValue jValue = new JValue (array [i]);
                    arr.Add (jValue);
                }
                arr.WriteTo (writer);
            }
            else
            {
                throw new Exception ("Unexpected value when converting object. Expected haxe.root.Array");
            }
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (objectType == typeof(haxe.root.Array)) {
                return new haxe.root.Array(serializer.Deserialize<object []>(reader));
            }
            return null;
        }
    }
}
