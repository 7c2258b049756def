/*
 * Kinds of stats a Stat can have: none, HP, max HP.
 */
namespace Zaltanix.RPG.Stats
{
    public enum StatType
    {
        NONE,
        HP,
        MAX_HP
    }
}
