/*
 * A combat entry: its context, whether it was won, whether defending.
 */
namespace Zaltanix.Frameworks.CombatLog.Model {
    public interface ICombatLogEntry {
        string Context { get; }
        bool IsVictory { get; }
        bool IsDefense { get; }
    }
}
