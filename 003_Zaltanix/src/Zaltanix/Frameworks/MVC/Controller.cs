/*
 * Abstract base for MonoBehaviour controllers that show models of type T through views of type R.
 * Show gets a view from the subclass's ProvideView and pushes the model into it. The parented
 * overload then reparents the view and resets its transform. Subclasses decide how views are
 * created, found and freed. RegisterView and UnregisterView attach and detach the destroy handler
 * on a view's OnDestroy delegate.
 */
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class Controller<T, R> : MonoBehaviour, IInitializable, IDisposable, IController
        where T : class, IModel
        where R : View<T>
    {
        public abstract void Initialize();

        public abstract void Dispose();
        
        protected abstract R ProvideView();
        
        public abstract R Find(Func<T, bool> criteria);
        
        public abstract bool FreeView(IUpdatableView view);

        public abstract bool FreeView(IModel model);

        public virtual R Show(T model)
        {
            var view = ProvideView();
            
            view.UpdateView(model);

            return view;
        }
        
        public IUpdatableView Show(IModel model)
        {
            // The as-cast turns a model of another type into null, and that null is what reaches
            // the view.
            return Show(model as T);
        }

        public R Show(T model, Transform parent)
        {
            var view = Show(model);

            view.transform.SetParent(parent);
            
            view.transform.localPosition = Vector3.zero;
            // Rotation is set in world space, while position and scale are set locally.
            view.transform.rotation = Quaternion.identity;
            view.transform.localScale = Vector3.one;

            return view;
        }

        protected virtual void OnViewDestroyed(View<T> view)
        {
            // Casts back to R so the handler can be removed through the typed UnregisterView.
            var r = view as R;
            UnregisterView(r);
        }

        protected virtual void RegisterView(R view)
        {
            view.OnDestroy += OnViewDestroyed;
        }

        protected virtual void UnregisterView(R view)
        {
            view.OnDestroy -= OnViewDestroyed;
        }
    }
}
