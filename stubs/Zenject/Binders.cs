// Stand-in for Zenject's binding builders (Bind<T>().WithId().To<T>().FromInstance().AsSingle()...; the real package is not available here).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public enum ScopeTypes { Transient, Singleton, Cached }

    public class BindInfo
    {
        public List<Type> ContractTypes = new List<Type>();
        public object Identifier;
        public Type ToType;
        public ScopeTypes Scope;
        public bool HasInstance;
        public object Instance;
        public bool FromResolve;
        public object FromResolveId;
        public Type WhenInjectedInto;
        public bool NonLazy;
        public List<TypeValuePair> Arguments = new List<TypeValuePair>();
        public Type FactoryProduct;
        internal object CachedInstance;
        internal DiContainer Container;
    }

    public class ConditionBinder
    {
        public ConditionBinder(BindInfo bindInfo)
        {
            BindInfo = bindInfo;
        }

        protected BindInfo BindInfo { get; private set; }

        public ConditionBinder WhenInjectedInto<T>()
        {
            BindInfo.WhenInjectedInto = typeof(T);
            return this;
        }

        public void NonLazy() => BindInfo.NonLazy = true;
    }

    public class ConcreteBinder : ConditionBinder
    {
        public ConcreteBinder(BindInfo bindInfo) : base(bindInfo) { }

        public ConcreteBinder WithId(object identifier) { BindInfo.Identifier = identifier; return this; }
        public ConcreteBinder To<TConcrete>() => To(typeof(TConcrete));
        public ConcreteBinder To(Type concreteType) { BindInfo.ToType = concreteType; return this; }
        public ConcreteBinder FromResolve() { BindInfo.FromResolve = true; return this; }
        public ConcreteBinder FromResolve(object subIdentifier) { BindInfo.FromResolve = true; BindInfo.FromResolveId = subIdentifier; return this; }
        public ConcreteBinder AsSingle() { BindInfo.Scope = ScopeTypes.Singleton; return this; }
        public ConcreteBinder AsCached() { BindInfo.Scope = ScopeTypes.Cached; return this; }

        public ConcreteBinder FromInstance(object instance)
        {
            BindInfo.HasInstance = true;
            BindInfo.Instance = instance;
            BindInfo.Container.QueueForInject(instance);
            return this;
        }
    }

    public class FactoryBinder : ConditionBinder
    {
        public FactoryBinder(BindInfo bindInfo) : base(bindInfo) { }

        public ConditionBinder To<TConcrete>()
        {
            BindInfo.FactoryProduct = typeof(TConcrete);
            return this;
        }
    }
}
