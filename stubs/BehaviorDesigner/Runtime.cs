// Stand-in for BehaviorDesigner.Runtime's shared variables and task attributes (the package is not available here): variables hold values.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [Serializable]
    public abstract class SharedVariable
    {
        public abstract object GetValue();
        public abstract void SetValue(object value);
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] protected T mValue;
        public T Value { get => mValue; set => mValue = value; }
        public override object GetValue() => mValue;
        public override void SetValue(object value) => mValue = value is T t ? t : default;
        public override string ToString() => mValue == null ? "(null)" : mValue.ToString();
    }

    [Serializable] public class SharedVector3 : SharedVariable<Vector3> { public static implicit operator SharedVector3(Vector3 value) => new SharedVector3 { mValue = value }; }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.All)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { mTooltip = tooltip; }
        public readonly string mTooltip;
    }
}
