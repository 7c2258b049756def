/*
 * Scales a stat by a factor. On apply it adds value times the layer just below its own layer, and
 * on removal it subtracts that product again.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class MultiplyStatModifier : StatModifier
    {
        /// <summary>
        /// Subtracts one from the layer index and floors it at 0, so the lowest layer reads from
        /// itself.
        /// </summary>
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)valueType - 1, 0);

        internal MultiplyStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base(type, id, value, permanent, valueType)
        {
        }

        private float GetDeltaValue(Stat stat) => stat.GetValue(previousValueType) * value;

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + GetDeltaValue(stat));
        }

        public override void UnApplyFrom(Stat stat)
        {
            // The product is computed again from the lower layer at removal rather than stored, so
            // it matches what apply added only while that layer is unchanged.
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - GetDeltaValue(stat));
        }
    }
}
