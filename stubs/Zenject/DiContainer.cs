// Stand-in for Zenject's DiContainer (the real package is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, (List<MemberInfo> fields, List<MethodInfo> methods)> _injectables = new Dictionary<Type, (List<MemberInfo>, List<MethodInfo>)>();
        static int _depth;

        readonly DiContainer _parent;
        readonly List<BindInfo> _bindings = new List<BindInfo>();
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        readonly List<object> _injectQueue = new List<object>();
        readonly HashSet<object> _notYetInjected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parentContainer)
        {
            _parent = parentContainer;
            BindInfo self = AddBinding(typeof(DiContainer), typeof(DiContainer));
            self.HasInstance = true;
            self.Instance = this;
        }

        public ConcreteBinder Bind<TContract>() => new ConcreteBinder(AddBinding(typeof(TContract), typeof(TContract)));

        public ConcreteBinder BindAllInterfaces<T>() => new ConcreteBinder(AddBinding(typeof(T), typeof(T).GetInterfaces()));

        public ConcreteBinder BindAllInterfacesAndSelf<T>() =>
            new ConcreteBinder(AddBinding(typeof(T), typeof(T).GetInterfaces().Prepend(typeof(T)).ToArray()));

        public ConcreteBinder BindInstance<TContract>(TContract instance) => Bind<TContract>().FromInstance(instance);

        public FactoryBinder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> =>
            BindFactory(typeof(TValue), typeof(TFactory));

        public FactoryBinder BindFactory<TParam1, TValue, TFactory>() where TFactory : Factory<TParam1, TValue> =>
            BindFactory(typeof(TValue), typeof(TFactory));

        public FactoryBinder BindFactory<TParam1, TParam2, TValue, TFactory>() where TFactory : Factory<TParam1, TParam2, TValue> =>
            BindFactory(typeof(TValue), typeof(TFactory));

        FactoryBinder BindFactory(Type value, Type factory)
        {
            BindInfo info = AddBinding(factory, factory);
            info.FactoryProduct = value;
            info.Scope = ScopeTypes.Cached;
            return new FactoryBinder(info);
        }

        internal BindInfo AddBinding(Type concrete, params Type[] contracts)
        {
            var info = new BindInfo { ToType = concrete, Container = this };
            info.ContractTypes.AddRange(contracts);
            _bindings.Add(info);
            return info;
        }

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract), null);

        public TContract Resolve<TContract>(object identifier) => (TContract)Resolve(typeof(TContract), identifier);

        object Resolve(Type contract, object identifier)
        {
            TryResolve(new InjectContext { Container = this, MemberType = contract, Identifier = identifier }, out object value);
            return value;
        }

        // Looks here, then in the parents; a binding whose WhenInjectedInto matches wins over plain ones.
        internal bool TryResolve(InjectContext context, out object value)
        {
            for (DiContainer container = this; container != null; container = container._parent)
            {
                var matches = container._bindings.Where(b => b.ContractTypes.Contains(context.MemberType) && Equals(b.Identifier, context.Identifier)).ToList();
                var conditional = matches.Where(b => b.WhenInjectedInto != null && context.ObjectType != null && b.WhenInjectedInto.IsAssignableFrom(context.ObjectType)).ToList();
                var picked = conditional.Count > 0 ? conditional : matches.Where(b => b.WhenInjectedInto == null).ToList();
                if (picked.Count > 1) throw new ZenjectException($"Found {picked.Count} bindings while resolving {context}; expected one.");
                if (picked.Count == 1)
                {
                    value = container.Provide(picked[0], context);
                    return true;
                }
            }
            if (!context.Optional) throw new ZenjectException($"Unable to resolve {context}: nothing is bound to it.");
            value = null;
            return false;
        }

        object Provide(BindInfo binding, InjectContext context)
        {
            // Here a cycle is caught only by depth: Provide calls nested over 200 deep, counted
            // across all containers, throw; Zenject instead tracks the lookups in progress.
            if (++_depth > 200)
            {
                _depth = 0;
                throw new ZenjectException($"Circular dependency while resolving {context} (binding to '{binding.ToType}').");
            }
            try
            {
                if (binding.HasInstance)
                {
                    if (binding.Instance != null && _notYetInjected.Remove(binding.Instance)) InjectMembers(binding.Instance, null);
                    return binding.Instance;
                }
                if (binding.FromResolve)
                {
                    TryResolve(new InjectContext { Container = this, MemberType = binding.ToType, Identifier = binding.FromResolveId, Optional = context.Optional, ObjectType = context.ObjectType, ObjectInstance = context.ObjectInstance, MemberName = context.MemberName }, out object resolved);
                    return resolved;
                }
                if (binding.Scope == ScopeTypes.Cached && binding.CachedInstance != null) return binding.CachedInstance;
                if (binding.Scope == ScopeTypes.Singleton && _singletons.TryGetValue(binding.ToType, out object single)) return single;

                var args = new List<TypeValuePair>(binding.Arguments);
                object instance = Construct(binding.ToType, args);
                if (binding.FactoryProduct != null) ((FactoryBase)instance).Product = binding.FactoryProduct;
                // Cached before member injection, so that [Inject] fields may point back at it.
                if (binding.Scope == ScopeTypes.Cached) binding.CachedInstance = instance;
                if (binding.Scope == ScopeTypes.Singleton) _singletons[binding.ToType] = instance;
                InjectMembers(instance, args);
                return instance;
            }
            finally
            {
                if (_depth > 0) _depth--;
            }
        }

        public T Instantiate<T>() => (T)Instantiate(typeof(T), new List<TypeValuePair>());

        internal object Instantiate(Type concreteType, List<TypeValuePair> args)
        {
            object instance = Construct(concreteType, args);
            // Arguments that nothing consumed are dropped silently here; Zenject throws when extra
            // arguments are left unused.
            InjectMembers(instance, args);
            return instance;
        }

        object Construct(Type type, List<TypeValuePair> args)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                throw new ZenjectException($"Cannot create '{type}': it is abstract or an interface; bind it with To<...>() or FromInstance.");
            if (typeof(Component).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot create component '{type}' with new; bind it FromInstance.");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? ctors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? ctors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return Activator.CreateInstance(type);
            object[] values = ctor.GetParameters().Select(p => ValueForParameter(p, type, null, args)).ToArray();
            return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
        }

        object ValueForParameter(ParameterInfo p, Type ownerType, object owner, List<TypeValuePair> args)
        {
            var inject = p.GetCustomAttribute<InjectAttribute>();
            bool optional = p.IsOptional || (inject?.Optional ?? false) || p.IsDefined(typeof(InjectOptionalAttribute));
            if (TryGetValue(p.ParameterType, inject?.Id, optional, ownerType, owner, p.Name, args, out object value)) return value;
            return p.HasDefaultValue ? p.DefaultValue : null;
        }

        bool TryGetValue(Type type, object id, bool optional, Type ownerType, object owner, string member, List<TypeValuePair> args, out object value)
        {
            int index = args == null ? -1 : args.FindIndex(a => type.IsAssignableFrom(a.Type));
            if (index >= 0)
            {
                value = args[index].Value;
                args.RemoveAt(index);
                return true;
            }
            return TryResolve(new InjectContext { Container = this, MemberType = type, Identifier = id, Optional = optional, ObjectType = ownerType, ObjectInstance = owner, MemberName = member }, out value);
        }

        public void Inject(object injectable) => Inject(injectable, null);

        internal void Inject(object injectable, List<TypeValuePair> extraArgs)
        {
            if (injectable == null) throw new ZenjectException("DiContainer.Inject was given null.");
            _notYetInjected.Remove(injectable);
            InjectMembers(injectable, extraArgs == null ? null : new List<TypeValuePair>(extraArgs));
        }

        // [Inject] fields and properties first, then [Inject] methods; base classes before derived ones.
        void InjectMembers(object instance, List<TypeValuePair> args)
        {
            Type type = instance.GetType();
            var (members, methods) = Injectables(type);
            foreach (MemberInfo member in members)
            {
                var inject = member.GetCustomAttribute<InjectAttribute>();
                bool optional = (inject?.Optional ?? false) || member.IsDefined(typeof(InjectOptionalAttribute));
                Type memberType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                if (!TryGetValue(memberType, inject?.Id, optional, type, instance, member.Name, args, out object value)) continue;
                if (member is FieldInfo field) field.SetValue(instance, value);
                else ((PropertyInfo)member).SetValue(instance, value);
            }
            foreach (MethodInfo method in methods)
            {
                object[] values = method.GetParameters().Select(p => ValueForParameter(p, type, instance, args)).ToArray();
                method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
            }
        }

        static (List<MemberInfo>, List<MethodInfo>) Injectables(Type type)
        {
            lock (_injectables)
            {
                if (_injectables.TryGetValue(type, out var found)) return found;
                var members = new List<MemberInfo>();
                var methods = new List<MethodInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                {
                    bool Marked(MemberInfo m) => m.IsDefined(typeof(InjectAttribute), false) || m.IsDefined(typeof(InjectOptionalAttribute), false);
                    members.AddRange(t.GetFields(Members).Where(Marked));
                    members.AddRange(t.GetProperties(Members).Where(p => Marked(p) && p.GetSetMethod(true) != null));
                    methods.AddRange(t.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute), false)
                        && !methods.Any(known => known.GetBaseDefinition().HasSameMetadataDefinitionAs(m.GetBaseDefinition()))));
                }
                return _injectables[type] = (members, methods);
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour);
        }

        // The clone is made from an inactive original, injected, then activated, so Awake and OnEnable see the injected members.
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform = null)
        {
            GameObject source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("InstantiatePrefab was given no prefab.");
            bool wasActive = source.activeSelf;
            if (wasActive) source.SetActive(false);
            GameObject clone;
            try
            {
                clone = parentTransform == null ? UnityEngine.Object.Instantiate(source) : UnityEngine.Object.Instantiate(source, parentTransform);
            }
            finally
            {
                if (wasActive) source.SetActive(true);
            }
            InjectGameObject(clone);
            if (wasActive) clone.SetActive(true);
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform = null) =>
            InstantiatePrefab(prefab, parentTransform).GetComponent<T>();

        /// <summary>
        /// groupName is ignored and the object stays at the scene root; Zenject parents new objects
        /// under the named group or the context's default parent.
        /// </summary>
        public GameObject CreateEmptyGameObject(string name, string groupName = null) => new GameObject(name);

        internal void QueueForInject(object instance)
        {
            if (instance != null && _notYetInjected.Add(instance)) _injectQueue.Add(instance);
        }

        internal void FlushInjectQueue()
        {
            for (int i = 0; i < _injectQueue.Count; i++)
                if (_notYetInjected.Remove(_injectQueue[i])) InjectMembers(_injectQueue[i], null);
            _injectQueue.Clear();
        }

        internal void ResolveNonLazy()
        {
            foreach (BindInfo binding in _bindings.Where(b => b.NonLazy).ToList())
                Provide(binding, new InjectContext { Container = this, MemberType = binding.ToType, Identifier = binding.Identifier });
        }

        // What this container (not its parents) binds to the contract with no id, each instance once.
        internal List<T> ResolveAllLocal<T>()
        {
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            var result = new List<T>();
            foreach (BindInfo binding in _bindings.Where(b => b.Identifier == null && b.WhenInjectedInto == null && b.ContractTypes.Contains(typeof(T))).ToList())
                if (Provide(binding, new InjectContext { Container = this, MemberType = typeof(T) }) is T item && seen.Add(item)) result.Add(item);
            return result;
        }
    }
}
