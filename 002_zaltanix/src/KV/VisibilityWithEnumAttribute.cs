using System;
using UnityEngine;

namespace KV
{
    /// <summary>
    /// Inspector: shows the field only while the enum field named enumField holds (or, with show false, doesn't hold) one of the values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithEnumAttribute : PropertyAttribute
    {
        public readonly string enumField;
        public readonly bool show;
        public readonly int[] values;

        public VisibilityWithEnumAttribute(string enumField, bool show, params int[] values)
        {
            this.enumField = enumField;
            this.show = show;
            this.values = values;
        }
    }
}
