/*
 * Stores a ReactiveProperty<int> as its bare integer in JSON. When reading, it writes into the
 * existing property if Newtonsoft.Json supplies one.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UniRx;

namespace zaltanix.json
{
    public class IntReactivePropertyConverter : JsonConverter
    {


        public override bool CanConvert (Type objectType)
        {
            if (objectType == typeof(ReactiveProperty<int>)) {
                return true;
            }
            return false;
        }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {
            ReactiveProperty<int> value1 = (ReactiveProperty<int>)value;
            writer.WriteValue(value1.Value);
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reusing existingValue keeps the same property instance, so subscriptions made before
            // deserialization stay attached to the object that receives the new value.
            if (existingValue != null) {
                ReactiveProperty<int> result = (ReactiveProperty<int>)existingValue;
                result.Value = serializer.Deserialize<int> (reader);
                return result;
            } else {
                return new ReactiveProperty<int> () {
                    Value = serializer.Deserialize<int> (reader)
                };
            }
        }
    }


}
