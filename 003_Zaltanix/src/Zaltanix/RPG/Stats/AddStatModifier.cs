/*
 * Shifts the chosen value layer of a stat by a fixed amount, and removal subtracts that same
 * amount, so removal undoes apply exactly.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class AddStatModifier : StatModifier
    {
        internal AddStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
            : base(type, id, value, permanent, valueType)
        {
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + value);
        }

        public override void UnApplyFrom(Stat stat)
        {
            // Example: a value of 5 raises 10 to 15 on apply, and here takes 15 back to 10.
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - value);
        }
    }
}
