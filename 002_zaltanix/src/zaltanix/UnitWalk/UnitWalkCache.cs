/*
 * Keeps computed walk results in memory, keyed by a "from-to" string, and stores the whole
 * dictionary as one JSON string in PlayerPrefs under the key "cache". Load replaces the dictionary
 * with the stored one, or with an empty one when nothing is stored or the JSON deserializes to
 * null. Save writes it back, so entries added after the last Save are not persisted until Save
 * runs again.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.UnitWalk
{
    public class UnitWalkCache
    {
        private Dictionary<string, UnitWalkModel> _cache = new Dictionary<string, UnitWalkModel>();

        public void Initialize()
        {
            
        }

        public UnitWalkModel GetFromCache(string from, string to)
        {
            var query = BuildName(from, to);
            if (_cache.ContainsKey(query))
                return _cache[query];
            return null;
        }
        
        public void Save()
        {
            var json = JsonConvert.SerializeObject(_cache);
            PlayerPrefs.SetString("cache", json);
        }
        
        public void Load()
        {
            var json = PlayerPrefs.GetString("cache", "");
            _cache = JsonConvert.DeserializeObject< Dictionary<string, UnitWalkModel> >(json) ?? new Dictionary<string, UnitWalkModel>();
        }
        public void AddToCache(string from, string to, UnitWalkModel resultModel)
        {
            var query = BuildName(from, to);
            // Only the first result for a key is kept; later adds with the same from and to are
            // ignored.
            if (_cache.ContainsKey(query) == false)
            {
                var newModel = new UnitWalkModel();
                // Segments are copied into the new model starting at index 0, so the cached entry
                // is a separate model from the caller's resultModel.
                resultModel.Segments.CopyTo(newModel.Segments,0);
                
                _cache.Add(query, newModel);
            }
        }
        
        private string BuildName(string from, string to)
        {
            // Example: from "A" and to "B" give the key "A-B".
            return from + "-" + to;
        }
    }
}
