/*
 * Base for converters that choose the concrete object from the JSON before filling it. Subclasses
 * implement Create, and ReadJson loads the whole object, passes it to Create, then populates the
 * result from the same data.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace zaltanix.json
{
	public abstract class JsonCreationConverter<T> : JsonConverter, IJsonCreationConverter<T>
	{
		
		public abstract T Create (Type objectType, JObject jObject);

        public JsonConverter Converter { get { return this; } }

        public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
        {

            // Values that do not serialize to a JSON object, such as primitives or arrays, are
            // written unchanged.
            JToken token = JToken.FromObject(value);
            if (token.Type != JTokenType.Object)
            {
                token.WriteTo(writer);
            }
            else
            {
                T tmpValue = (T)value;
                JObject o = (JObject)token;
                if (tmpValue != null)
                {
                    o.WriteTo(writer);
                }
            }
        }

        public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // JObject.Load needs the reader on an object start, so this converter reads JSON
            // objects only.
            JObject jObject = JObject.Load (reader);
           
            T target = Create (objectType, jObject);
            serializer.Populate (jObject.CreateReader (), target);
            
            return target;
        }

		public override bool CanConvert (Type objectType)
		{
            
			// Matches T and every type assignable to it, so derived types are routed here too.
			return typeof(T).IsAssignableFrom (objectType);
		}
	}
}
