/*
 * Controller<T,R> that takes its views from the ObjectPool on the same GameObject. ProvideView and
 * Find initialize it lazily. Freeing by model scans the pooled elements for an R view showing that
 * model. Freeing by view cleans it and returns its GameObject to the pool. The untyped overloads
 * use as-casts, so an argument of the wrong type becomes null and reports true. When a view is
 * destroyed, it is also unregistered from the pool.
 */
using System;
using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    [RequireComponent(typeof(ObjectPool))]
    public class PooledController<T, R> : Controller<T, R>
        where T : class, IModel
        where R : View<T>
    {
        public ObjectPool Pool { get; private set; }

        private bool _isInitialized = false;

        public override void Initialize()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;

                // The pool is looked up only once and kept across Dispose.
                if (Pool == null)
                {
                    Pool = gameObject.GetComponent<ObjectPool>();
                }

                Pool.Initialize();
            }
        }

        public override void Dispose()
        {
            // Dispose only clears the flag, so the next Initialize calls Pool.Initialize again.
            _isInitialized = false;
        }

        protected override void OnViewDestroyed(View<T> view)
        {
            // The base call detaches the destroy handler first, and then the pool forgets the
            // object.
            base.OnViewDestroyed(view);

            Pool.Unregister(view.gameObject);
        }

        protected override R ProvideView()
        {
            if (!_isInitialized)
            {
                Initialize();
            }

            return Pool.Provide().GetComponent<R>();
        }

        /// <summary>
        /// A null model returns true. Otherwise every pooled element is scanned and the model
        /// compared by reference; the first match is freed.
        /// </summary>
        public bool FreeView(T model)
        {
            if (model == null)
            {
                return true;
            }

            foreach (var item in Pool.pooledElements)
            {
                var view = item.SceneObject.GetComponent<R>();

                if (view != null && view.Model == model)
                {
                    return FreeView(view);
                }
            }

            return false;
        }

        public override bool FreeView(IModel model)
        {
            // A model of another type becomes null here and so returns true.
            return FreeView(model as T);
        }

        public bool FreeView(R view)
        {
            if (view == null)
            {
                return true;
            }

            view.Clean();
            return Pool.Free(view.gameObject);
        }

        public override bool FreeView(IUpdatableView view)
        {
            return FreeView(view as R);
        }

        public void FreeAll()
        {
            Pool.FreeAll();
        }

        public override R Find(Func<T, bool> function)
        {
            if (!_isInitialized)
            {
                Initialize();
            }

            foreach (var item in Pool.pooledElements)
            {
                // Only elements in use are tested, and each one is expected to carry an R
                // component.
                if (item.IsUsed)
                {
                    var view = item.SceneObject.GetComponent<R>();
                    if (function(view.Model))
                    {
                        return view;
                    }
                }
            }
            
            return null;
        }
    }
}
