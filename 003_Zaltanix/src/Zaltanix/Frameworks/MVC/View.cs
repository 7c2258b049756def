/*
 * Base class for MonoBehaviour views of model type T. UpdateView activates the object, stores the
 * model, and calls the subclass Show. Clean clears the model. OnDestroy is a public delegate field
 * that starts as a no-op, so it can be invoked without a null check; controllers add and remove
 * handlers on it.
 */
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public abstract class View<T> : MonoBehaviour, IModelRelated, IUpdatableView, IObjectRelated, IUpdatableView<T>
        where T : class, IModel
    {
        public delegate void ViewEvent(View<T> view);

        public ViewEvent OnDestroy = DefaultAction;

        public T Model { get; private set; }

        public IModel BaseModel
        {
            get { return Model; }
            // A model of another type is stored as null.
            set { Model = value as T; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public static void DefaultAction(View<T> view)
        {
        }

        public void UpdateView(T model)
        {
            gameObject.SetActive(true);
            Model = model;
            Show(model);
        }

        public void UpdateView(IModel model)
        {
            UpdateView(model as T);
        }

        public virtual void Clean()
        {
            Model = null;
            BaseModel = null;
        }

        protected abstract void Show(T model);
    }
}
