using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
    /// <summary>
    /// Gives assets by their name from Resources and keeps each one after its first load, until
    /// it is unloaded (the clean type is not acted on yet). A missing asset gives null.
    /// </summary>
    public class AssetManager : IAssetProvider
    {
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public T ProvideResourceByName<T>(string name, bool reload = false, CleanType cleanType = CleanType.NONE) where T : Object
        {
            Object asset;
            string key = typeof(T).Name + "/" + name;
            if (reload || !_loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = Resources.Load<T>(name);
                if (asset == null)
                {
                    Debug.LogWarning("AssetManager: no asset " + name);
                    return null;
                }
                _loaded[key] = asset;
            }
            return asset as T;
        }

        /// <summary>
        /// Lets go every asset of that name, whatever its type.
        /// </summary>
        public void UnloadResource(string name)
        {
            var keys = new List<string>();
            foreach (string key in _loaded.Keys)
            {
                if (key.Substring(key.IndexOf('/') + 1) == name)
                    keys.Add(key);
            }
            foreach (string key in keys)
            {
                _loaded.Remove(key);
            }
        }
    }
}
