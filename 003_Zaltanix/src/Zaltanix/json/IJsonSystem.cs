/*
 * JSON service contract: serialize an object, fill an existing object from text, and fill one
 * dictionary from another.
 */
using System.Collections.Generic;

namespace zaltanix.json
{
    public interface IJsonSystem
    {
        string SerializeObject(object value);

        void PopulateObject(string json, object target);

        void PopulateDictionary<TKey, TValue>(Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source);
    }
}
