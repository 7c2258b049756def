/*
 * Combat log filter choice: none, attacks only, or defenses only.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum ETypeFilter
    {
        None,
        Attack,
        Defense
    }
}
