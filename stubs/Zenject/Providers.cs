// Stand-in for Zenject's component provider base and ModestTree's Type.Name(), which the game's Zenject/ArgumentsBinder.cs derives from (the real package is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class AddToGameObjectComponentProviderBase
    {
        protected AddToGameObjectComponentProviderBase(DiContainer container, Type componentType, string concreteIdentifier, List<TypeValuePair> extraArguments)
        {
            Container = container;
            ComponentType = componentType;
            ConcreteIdentifier = concreteIdentifier;
            ExtraArguments = extraArguments;
        }

        protected DiContainer Container { get; }
        protected Type ComponentType { get; }
        protected string ConcreteIdentifier { get; }
        protected List<TypeValuePair> ExtraArguments { get; }

        protected abstract GameObject GetGameObject(InjectContext context);

    }
}

namespace ModestTree
{
    public static class TypeExtensions
    {
        public static string Name(this Type type) => type.Name;
    }
}
