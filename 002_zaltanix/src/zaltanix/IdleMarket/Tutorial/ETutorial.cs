namespace Zaltanix.IdleMarket.Tutorial
{
    /// <summary>
    /// Tutorials in the order they are played. The names are the PlayerPrefs keys and the server
    /// chapter ids, and the values must stay contiguous from Basic = 1.
    /// </summary>
    public enum ETutorial
    {
        None = 0,
        Basic = 1,
        UpgradeShop = 2,
        UpgradeParking = 3,
        MarketingCampaign = 4,
        UpgradeCheckout = 5,
        BuildBackery = 6,
        Evolution = 7,
        FinishEvolution = 8
    }
}
