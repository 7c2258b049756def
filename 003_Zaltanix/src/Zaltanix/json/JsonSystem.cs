/*
 * Serializes and populates objects through Json.NET with one settings object holding the two
 * converters listed below; PopulateDictionary merges one dictionary into another instead.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.json
{
    /// <summary>
    /// Json.NET with the game's converters.
    /// </summary>
    public class JsonSystem : IJsonSystem
    {
        /// <summary>
        /// Built once and shared by every call, so writing and populating use the same converters.
        /// </summary>
        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            Converters = new List<JsonConverter> { new IntReactivePropertyConverter(), new StringReactivePropertyConverter() }
        };

        public string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value, _settings);
        }

        public void PopulateObject(string json, object target)
        {
            // Fills the existing target's members from the json rather than creating a new object.
            JsonConvert.PopulateObject(json, target, _settings);
        }

        /// <summary>
        /// Copies the entries into the target, so whoever holds the target sees them.
        /// </summary>
        public void PopulateDictionary<TKey, TValue>(Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source)
        {
            if (source == null)
            {
                // A null source leaves the target unchanged.
                return;
            }
            foreach (KeyValuePair<TKey, TValue> entry in source)
            {
                // The indexer overwrites duplicate keys where Add would throw: target {a:1} with
                // source {a:2,b:3} becomes {a:2,b:3}.
                target[entry.Key] = entry.Value;
            }
        }
    }
}
