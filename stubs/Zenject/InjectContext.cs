// Stand-in for Zenject's InjectContext, TypeValuePair, InjectUtil and ZenjectException (the real package is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public object Identifier;
        public bool Optional;
        public Type ObjectType;
        public object ObjectInstance;
        public string MemberName;

        public override string ToString() =>
            $"'{MemberType}'" + (Identifier != null ? $" with id '{Identifier}'" : "") +
            (ObjectType != null ? $" for '{MemberName}' of '{ObjectType}'" : "");
    }

    public class TypeValuePair
    {
        public Type Type;
        public object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }
    }

    public static class InjectUtil
    {
        /// <summary>
        /// A null argument throws NullReferenceException here; Zenject instead rejects null
        /// arguments up front, their type being unknown.
        /// </summary>
        public static List<TypeValuePair> CreateArgList(IEnumerable<object> args) =>
            args.Select(a => new TypeValuePair(a.GetType(), a)).ToList();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }
}
