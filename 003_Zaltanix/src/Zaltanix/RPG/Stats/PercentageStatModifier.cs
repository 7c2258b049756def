/*
 * Works like a multiplier but takes its value as a percent. On apply it adds that share of the
 * next-lower value layer to its own layer, and removal subtracts the share again.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class PercentageStatModifier : StatModifier
    {
        private float percentageValue;
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)valueType - 1, 0);

        internal PercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base(type, id, value, permanent, valueType)
        {
            // Example: 25 becomes 0.25, so a lower layer of 80 adds 20.
            percentageValue = value / 100;
        }

        private float GetDeltaValue(Stat stat) => stat.GetValue(previousValueType) * percentageValue;

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + GetDeltaValue(stat));
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - GetDeltaValue(stat));
        }
    }
}
