using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public interface IModelRelated
    {
        IModel BaseModel { get; set; }
    }

    public interface IObjectRelated
    {
        GameObject GameObject { get; }
    }

    /// <summary>
    /// A view that shows one model at a time and is cleaned before it goes back to its pool.
    /// </summary>
    public interface IUpdatableView : IModelRelated, IObjectRelated
    {
        void UpdateView(IModel model);

        void Clean();
    }

    public interface IUpdatableView<T> where T : class, IModel
    {
    }
}
