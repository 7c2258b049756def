// Stand-in for Zenject's Factory<...> classes that BindFactory binds (the real package is not available here).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class FactoryBase
    {
        [Inject] DiContainer _container;
        internal Type Product;

        protected object CreateProduct(Type valueType, params TypeValuePair[] args)
        {
            if (_container == null) throw new ZenjectException($"Factory '{GetType()}' was not created by a DiContainer (bind it with BindFactory).");
            return _container.Instantiate(Product ?? valueType, new List<TypeValuePair>(args));
        }
    }

    public class Factory<TValue> : FactoryBase, IFactory<TValue>
    {
        public virtual TValue Create() => (TValue)CreateProduct(typeof(TValue));
    }

    /// <summary>
    /// Unlike Zenject's, this and the two-parameter factory implement no IFactory interface, so
    /// neither resolves through one.
    /// </summary>
    public class Factory<TParam1, TValue> : FactoryBase
    {
        public virtual TValue Create(TParam1 param1) =>
            (TValue)CreateProduct(typeof(TValue), new TypeValuePair(typeof(TParam1), param1));
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) =>
            (TValue)CreateProduct(typeof(TValue), new TypeValuePair(typeof(TParam1), param1), new TypeValuePair(typeof(TParam2), param2));
    }
}
