/*
 * Routes views to one of several GenericPooledControllers chosen by a string type key set up in
 * the Pools array. Show lazily initializes every pool and then uses the first node whose Type
 * matches. The FreeView overloads that take a type go to that pool. The ones without a type try
 * the pools in order and stop at the first that reports true.
 */
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// Serializable so the type-to-pool pairs can be edited in the Unity inspector.
    /// </summary>
    [Serializable]
    public class PoolByTypeNode : IDisposable
    {
        public string Type;
        public GenericPooledController Pool;

        public void Dispose()
        {
            if (Pool != null)
            {
                Pool.Dispose();
            }
        }
    }

    public class PooledByTypeController : MonoBehaviour, IInitializable, IDisposable
    {
        public PoolByTypeNode[] Pools;
        
        private bool _isInitialized = false;

        public virtual void Initialize()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;

                foreach (var poolNode in Pools)
                {
                    // Every node must have a Pool assigned here, because it is used without a null
                    // check.
                    poolNode.Pool.Initialize(); 
                }
            }
        }

        public virtual void Dispose()
        {
            foreach (var poolNode in Pools)
            {
                poolNode.Dispose();
            }

            _isInitialized = false;
        }

        /// <summary>
        /// Linear search: with duplicate Type values the first wins, and a miss logs a warning and
        /// returns null.
        /// </summary>
        public GenericPooledController FindPool(string type)
        {
            foreach (var pool in Pools)
            {
                if (pool.Type == type)
                {
                    return pool.Pool;
                }
            }

            Debug.LogWarning("Controller " + name + " does not support the type " + type);
            
            return null;
        }
        
        public IUpdatableView Show(string type, IModel model)
        {
            if (!_isInitialized)
            {
                Initialize();
            }

            var gc = FindPool(type);
            if (gc == null)
            {
                return null;
            }

            return gc.Show(model);
        }

        public bool FreeView(string type, IUpdatableView view)
        {
            var gc = FindPool(type);
            if (gc == null)
            {
                return false;
            }

            return gc.FreeView(view);
        }

        public bool FreeView(string type, IModel model)
        {
            var gc = FindPool(type);
            if (gc == null)
            {
                return false;
            }

            return gc.FreeView(model);
        }

        /// <summary>
        /// Each pool's FreeView returns true for a null view, so a null argument stops at the first
        /// pool.
        /// </summary>
        public bool FreeView(IUpdatableView view)
        {
            foreach (var pool in Pools)
            {
                if (pool.Pool.FreeView(view))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// A null model likewise returns true from the first pool.
        /// </summary>
        public bool FreeView(IModel model)
        {
            foreach (var pool in Pools)
            {
                if (pool.Pool.FreeView(model))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Each pool's FreeAll initializes that pool itself if needed.
        /// </summary>
        public void FreeAll()
        {
            foreach (var pool in Pools)
            {
                pool.Pool.FreeAll();
            }
        }
    }
}
