using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Pool
{
    /// <summary>
    /// Objects of the scene kept by id. New ones are made through the container, so their
    /// components are injected; returned ones wait inactive under the pool.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        [Serializable]
        public class PoolItem
        {
            public string id;
            public GameObject prefab;
            public int preload;
        }

        [SerializeField] private List<PoolItem> _items = new List<PoolItem>();

        [Inject] private DiContainer _container;

        private readonly Dictionary<string, PoolItem> _itemsById = new Dictionary<string, PoolItem>();
        private readonly Dictionary<string, Stack<GameObject>> _free = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> _idOf = new Dictionary<GameObject, string>();

        /// <summary>
        /// Fills each id up to its preload count; calling it again adds only what is missing.
        /// </summary>
        public void Init()
        {
            foreach (PoolItem item in _items)
            {
                _itemsById[item.id] = item;
                if (!_free.ContainsKey(item.id))
                    _free[item.id] = new Stack<GameObject>();

                while (_free[item.id].Count < item.preload)
                    unloadObject(Create(item));
            }
        }

        /// <summary>
        /// An active object of that id, taken from the pool or made new. Unknown ids give null.
        /// </summary>
        public GameObject getObject(string id)
        {
            PoolItem item;
            if (id == null || !_itemsById.TryGetValue(id, out item))
            {
                Debug.LogError("GameObjectPool: no object with id " + id);
                return null;
            }

            Stack<GameObject> free = _free[id];
            GameObject go = free.Count > 0 ? free.Pop() : Create(item);
            go.SetActive(true);
            return go;
        }

        public T Provide<T>(string id) where T : Component
        {
            GameObject go = getObject(id);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>
        /// Objects that did not come from the pool are destroyed.
        /// </summary>
        public void unloadObject(GameObject go)
        {
            string id;
            if (!_idOf.TryGetValue(go, out id))
            {
                Destroy(go);
                return;
            }

            go.SetActive(false);
            go.transform.SetParent(transform, false);
            _free[id].Push(go);
        }

        private GameObject Create(PoolItem item)
        {
            GameObject go = _container.InstantiatePrefab(item.prefab, transform);
            go.name = item.id;
            _idOf[go] = item.id;
            return go;
        }
    }
}
