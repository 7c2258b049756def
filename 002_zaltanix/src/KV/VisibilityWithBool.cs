using System;
using UnityEngine;

namespace KV
{
    /// <summary>
    /// Inspector: shows the field only while the bool field named boolField equals value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VisibilityWithBool : PropertyAttribute
    {
        public readonly string boolField;
        public readonly bool value;

        public VisibilityWithBool(string boolField, bool value)
        {
            this.boolField = boolField;
            this.value = value;
        }
    }
}
