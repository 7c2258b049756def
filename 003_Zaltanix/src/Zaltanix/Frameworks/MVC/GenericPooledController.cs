/*
 * Non-generic controller that shows any IModel with views taken from the ObjectPool on the same
 * GameObject. Show and FreeAll initialize it lazily, and a flag makes Initialize fetch and set up
 * the pool only once until Dispose clears it. Views are located by scanning Pool.pooledElements
 * and reading each object's IUpdatableView component. Freeing a view cleans it and then returns
 * its GameObject to the pool.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    [RequireComponent(typeof(ObjectPool))]
    public class GenericPooledController : MonoBehaviour, IController, IInitializable, IDisposable
    {
        public ObjectPool Pool { get; private set; }

        private bool _isInitialized = false;

        /// <summary>
        /// Repeated calls do nothing until Dispose resets the flag, after which the next call
        /// fetches and initializes the pool again.
        /// </summary>
        public virtual void Initialize()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;

                Pool = gameObject.GetComponent<ObjectPool>();

                Pool.Initialize();
            }
        }

        public virtual void Dispose()
        {
            Pool.Dispose();
            _isInitialized = false;
        }

        public IUpdatableView Show(IModel model)
        {
            if (!_isInitialized)
            {
                Initialize();
            }

            // Each object the pool provides must carry an IUpdatableView component.
            var view = Pool.Provide().GetComponent<IUpdatableView>();

            view.UpdateView(model);

            return view;
        }

        /// <summary>
        /// A null model counts as already freed. Otherwise it scans every pooled element, used or
        /// not, compares BaseModel by reference, and frees only the first match.
        /// </summary>
        public bool FreeView(IModel model)
        {
            if (model == null)
            {
                return true;
            }

            foreach (var item in Pool.pooledElements)
            {
                var view = item.SceneObject.GetComponent<IUpdatableView>();

                if (view != null && view.BaseModel == model)
                {
                    return FreeView(view);
                }
            }
            return false;
        }

        /// <summary>
        /// A null view returns true. Clean runs before the object goes back to the pool, and the
        /// result is whatever Pool.Free reports.
        /// </summary>
        public bool FreeView(IUpdatableView view)
        {
            if (view == null)
            {
                return true;
            }

            var go = view.GameObject;
            view.Clean();
            return Pool.Free(go);
        }

        public void FreeAll()
        {
            if (!_isInitialized)
            {
                Initialize();
            }
            
            // Views are gathered first and freed in a second loop, so pooledElements is not being
            // enumerated while Pool.Free runs.
            var toRemove = new List<IUpdatableView>();
            foreach (var item in Pool.pooledElements)
            {
                if (item.IsUsed)
                {
                    var view = item.SceneObject.GetComponent<IUpdatableView>();
                    if (view != null)
                    {
                        toRemove.Add(view);    
                    }
                }
            }

            foreach (var view in toRemove)
            {
                FreeView(view);
            }
        }
        
        /// <summary>
        /// Checks only elements in use that have a scene object, and returns the first one the
        /// predicate accepts.
        /// </summary>
        public GameObject Find(Func<GameObject, bool> function)
        {
            foreach (var item in Pool.pooledElements)
            {
                if (item.IsUsed && item.SceneObject != null)
                {
                    var view = item.SceneObject;
                    
                    if (function(view))
                    {
                        return view;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Tests the predicate against the typed Model of each in-use element that has an R
        /// component.
        /// </summary>
        public R Find<T, R>(Func<T, bool> function) where T: class, IModel where R: View<T>
        {
            foreach (var item in Pool.pooledElements)
            {
                if (item.IsUsed && item.SceneObject != null)
                {
                    var view = item.SceneObject.GetComponent<R>();
                    if (view != null && function(view.Model))
                    {
                        return view;
                    }
                }
            }
            return null;
        }
    }
}
