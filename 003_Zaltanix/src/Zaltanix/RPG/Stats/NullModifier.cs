namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// Default modifier. Does exactly nothing to stat when removed or applied.
    /// </summary>
    internal class NullModifier : StatModifier
    {
        /// <summary>
        /// Type NONE and value 0 mean the modifier has no effect on any stat.
        /// </summary>
        internal NullModifier() : base(StatType.NONE, "null modifier", 0)
        {
        }

        public override void ApplyTo(Stat stat)
        {
        }

        public override void UnApplyFrom(Stat stat)
        {
        }
    }
}
