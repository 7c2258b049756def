namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// Changes one value layer of a stat of its type when applied, and undoes it when removed.
    /// </summary>
    public abstract class StatModifier
    {
        public readonly StatType type;
        protected readonly float value;
        public readonly EStatValueType valueType;

        public string ID { get; private set; }

        /// <summary>
        /// A permanent modifier stays in the value once applied: clearing the stat's modifiers
        /// does not undo it.
        /// </summary>
        public bool IsPermanent { get; private set; }

        protected StatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            this.type = type;
            ID = id;
            this.value = value;
            IsPermanent = permanent;
            this.valueType = valueType;
        }

        public float GetValue()
        {
            return value;
        }

        public abstract void ApplyTo(Stat stat);

        public abstract void UnApplyFrom(Stat stat);
    }
}
