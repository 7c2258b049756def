using System.Collections.Generic;

namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// The stats of one owner by type; modifiers go to the stat of their type, and a type the
    /// owner lacks reads as a NullStat.
    /// </summary>
    public class StatsCollection
    {
        private readonly Dictionary<StatType, IStat> stats = new Dictionary<StatType, IStat>();
        private readonly NullStat nullStat = new NullStat();

        public StatsCollection(params IStat[] stats)
        {
            foreach (var stat in stats)
            {
                this.stats[stat.Type] = stat;
            }
        }

        public IStat GetStat(StatType type)
        {
            IStat stat;
            if (stats.TryGetValue(type, out stat))
            {
                return stat;
            }
            return nullStat;
        }

        public void AddModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach (var modifier in modifiers)
            {
                GetStat(modifier.type).AddModifier(modifier);
            }
        }

        public void RemoveModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach (var modifier in modifiers)
            {
                GetStat(modifier.type).DeleteModifier(modifier);
            }
        }
    }
}
