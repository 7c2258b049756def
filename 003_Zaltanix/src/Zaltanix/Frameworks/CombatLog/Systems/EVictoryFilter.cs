/*
 * Combat log filter choice: none, victories only, or defeats only.
 */
namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public enum EVictoryFilter
    {
        None,
        Victory,
        Defeat
    }
}
