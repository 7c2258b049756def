/*
 * Adds a rounded percent share of the next-lower value layer to the modifier's own layer. It
 * remembers that amount, so removal subtracts exactly what the last apply added.
 */
using System;
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class RoundedPercentageStatModifier : StatModifier
    {
        private float percentageValue;
        private float appliedValue;
        
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)valueType - 1, 0);

        internal RoundedPercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) : base(type, id, value, permanent, valueType)
        {
            percentageValue = value / 100;
        }

        public override void ApplyTo(Stat stat)
        {
            // Math.Round rounds halves to even by default. Example: a share of 12.5 becomes 12 and
            // a share of 13.5 becomes 14.
            appliedValue = (float)Math.Round(stat.GetValue(previousValueType) * percentageValue);
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + appliedValue);
        }

        public override void UnApplyFrom(Stat stat)
        {
            // Subtracts the stored amount from the most recent apply and does not recompute it
            // from the stat.
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - appliedValue);
        }
    }
}
