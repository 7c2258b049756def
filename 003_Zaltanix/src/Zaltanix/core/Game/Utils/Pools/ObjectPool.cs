/*
 * Hands out instances of one prefab, created under this object, and takes them back when freed.
 * Initialize fills the pool up front. Provide marks the first free instance used and activates it,
 * creating one when none is free. Free deactivates an instance and puts it back under the pool's
 * transform. Dispose destroys every instance and empties the list, while Unregister only stops
 * tracking one.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    /// <summary>
    /// Keeps instances of one prefab under this object and hands them out again once freed, so
    /// views are not created and destroyed each time they are shown.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public class PooledElement
        {
            public GameObject SceneObject;
            public bool IsUsed;
        }

        public GameObject prefab;
        public int initialSize;

        public List<PooledElement> pooledElements { get; private set; } = new List<PooledElement>();

        [InjectOptional]
        private DiContainer _container;

        public void Initialize()
        {
            // Counting starts from the current size, so a second call only tops the pool up: with
            // 2 elements and initialSize 5, it creates 3.
            for (int i = pooledElements.Count; i < initialSize; i++)
            {
                Create().SceneObject.SetActive(false);
            }
        }

        public void Dispose()
        {
            foreach (var element in pooledElements)
            {
                if (element.SceneObject != null)
                {
                    Destroy(element.SceneObject);
                }
            }
            pooledElements.Clear();
        }

        /// <summary>
        /// The first free instance in pool order, or a new one when all are in use.
        /// </summary>
        public GameObject Provide()
        {
            PooledElement provided = null;
            foreach (var element in pooledElements)
            {
                // Elements whose object was destroyed elsewhere stay in the list but are skipped
                // here.
                if (!element.IsUsed && element.SceneObject != null)
                {
                    provided = element;
                    break;
                }
            }

            if (provided == null)
            {
                provided = Create();
            }

            provided.IsUsed = true;
            provided.SceneObject.SetActive(true);
            return provided.SceneObject;
        }

        /// <summary>
        /// False when the object is not one of this pool's.
        /// </summary>
        public bool Free(GameObject sceneObject)
        {
            foreach (var element in pooledElements)
            {
                if (element.SceneObject == sceneObject)
                {
                    element.IsUsed = false;
                    sceneObject.SetActive(false);
                    // Puts the object back under the pool in case it was moved under another
                    // parent while in use.
                    sceneObject.transform.SetParent(transform, false);
                    return true;
                }
            }
            return false;
        }

        public void FreeAll()
        {
            foreach (var element in pooledElements)
            {
                if (element.IsUsed && element.SceneObject != null)
                {
                    Free(element.SceneObject);
                }
            }
        }

        public void Unregister(GameObject sceneObject)
        {
            // The object is not destroyed, but Provide, Free, FreeAll and Dispose no longer reach
            // it.
            pooledElements.RemoveAll(element => element.SceneObject == sceneObject);
        }

        private PooledElement Create()
        {
            // With an injected container the new instance gets its injections; without one it is a
            // plain copy of the prefab.
            GameObject instance = _container != null ? _container.InstantiatePrefab(prefab, transform) : Instantiate(prefab, transform);
            // New elements start unused: Provide marks them used, and Initialize deactivates them.
            var element = new PooledElement { SceneObject = instance };
            pooledElements.Add(element);
            return element;
        }
    }
}
