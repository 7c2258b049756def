// Stand-in for PlayMaker's FSM variables (FsmFloat, FsmInt, FsmString, FsmGameObject...) and FsmVariables (the package is not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable : IDeepCopied
    {
        public string Name { get; set; } = "";
        public abstract object RawValue { get; set; }
        public override string ToString() => RawValue?.ToString() ?? "None";
    }

    [Serializable]
    public abstract class FsmVar<T> : NamedVariable
    {
        public T Value { get; set; }
        public override object RawValue { get => Value; set => Value = value is T t ? t : default; }
    }

    [Serializable] public sealed class FsmFloat : FsmVar<float> { public FsmFloat() { } public FsmFloat(string name) { Name = name; } public static implicit operator FsmFloat(float v) => new FsmFloat { Value = v }; }
    [Serializable] public sealed class FsmInt : FsmVar<int> { public FsmInt() { } public FsmInt(string name) { Name = name; } public static implicit operator FsmInt(int v) => new FsmInt { Value = v }; }
    [Serializable] public sealed class FsmBool : FsmVar<bool> { public FsmBool() { } public FsmBool(string name) { Name = name; } public static implicit operator FsmBool(bool v) => new FsmBool { Value = v }; }
    [Serializable] public sealed class FsmString : FsmVar<string> { public FsmString() { Value = ""; } public FsmString(string name) : this() { Name = name; } public static implicit operator FsmString(string v) => new FsmString { Value = v }; }
    [Serializable] public sealed class FsmVector2 : FsmVar<Vector2> { public FsmVector2() { } public FsmVector2(string name) { Name = name; } public static implicit operator FsmVector2(Vector2 v) => new FsmVector2 { Value = v }; }
    [Serializable] public sealed class FsmVector3 : FsmVar<Vector3> { public FsmVector3() { } public FsmVector3(string name) { Name = name; } public static implicit operator FsmVector3(Vector3 v) => new FsmVector3 { Value = v }; }
    [Serializable] public sealed class FsmColor : FsmVar<Color> { public FsmColor() { } public FsmColor(string name) { Name = name; } public static implicit operator FsmColor(Color v) => new FsmColor { Value = v }; }
    [Serializable] public sealed class FsmGameObject : FsmVar<GameObject> { public FsmGameObject() { } public FsmGameObject(string name) { Name = name; } public static implicit operator FsmGameObject(GameObject v) => new FsmGameObject { Value = v }; }
    [Serializable] public sealed class FsmMaterial : FsmVar<Material> { public FsmMaterial() { } public FsmMaterial(string name) { Name = name; } public static implicit operator FsmMaterial(Material v) => new FsmMaterial { Value = v }; }
    [Serializable] public sealed class FsmObject : FsmVar<UnityEngine.Object> { public FsmObject() { } public FsmObject(string name) { Name = name; } }

    // A GameObject parameter that is the FSM's own object unless one is specified.
    [Serializable]
    public sealed class FsmOwnerDefault : IDeepCopied
    {
    }

    [Serializable]
    public sealed class FsmVariables : IDeepCopied
    {
        List<NamedVariable> m_variables = new List<NamedVariable>();

        public T Add<T>(T variable) where T : NamedVariable { m_variables.Add(variable); return variable; }
        T Find<T>(string name) where T : NamedVariable
        {
            foreach (var v in m_variables) if (v is T t && v.Name == name) return t;
            return null;
        }

        /// <summary>
        /// Only int and GameObject lookups exist in this stub; PlayMaker's FsmVariables also finds
        /// floats, bools, strings and its other variable kinds by name.
        /// </summary>
        public FsmInt GetFsmInt(string name) => Find<FsmInt>(name);
        public FsmGameObject GetFsmGameObject(string name) => Find<FsmGameObject>(name);
    }
}
