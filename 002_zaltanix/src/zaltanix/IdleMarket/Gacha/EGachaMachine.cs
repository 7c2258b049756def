namespace Zaltanix.IdleMarket.Gacha
{
    /// <summary>
    /// Cast from the data's visual_index / gacha_index.
    /// </summary>
    public enum EGachaMachine
    {
        Regular = 0,
        Premium = 1,
        Legendary = 2
    }
}
