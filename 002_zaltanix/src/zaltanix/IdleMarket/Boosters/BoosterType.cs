namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// The upper-cased name is the booster's id in the static data ("BUS", "SHOPS", "CHECKOUTS").
    /// </summary>
    public enum BoosterType
    {
        Bus,
        Shops,
        Checkouts
    }
}
