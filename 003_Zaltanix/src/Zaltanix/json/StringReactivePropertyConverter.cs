/*
 * Stores a ReactiveProperty<string> as its bare string in JSON. On reading, it either updates the
 * existing property or creates a new one holding the value that was read.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UniRx;

namespace zaltanix.json
{
    public class StringReactivePropertyConverter : JsonConverter
    {


        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof(ReactiveProperty<string>)) {
                return true;
            }
            return false;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ReactiveProperty<string> value1 = (ReactiveProperty<string>)value;
            writer.WriteValue(value1.Value);
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Writing into existingValue keeps the caller's instance, so subscriptions made before
            // deserialization stay on the object that gets the value.
            if (existingValue != null) {
                ReactiveProperty<string> result = (ReactiveProperty<string>)existingValue;
                // A JSON null token sets Value to a null string.
                result.Value = serializer.Deserialize<string> (reader);
                return result;
            } else {
                return new ReactiveProperty<string> () {
                    Value = serializer.Deserialize<string> (reader)
                };
            }
        }
    }


}
