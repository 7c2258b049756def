using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket.Market;

namespace Game.Tests
{
    /// <summary>
    /// A new player's market, played from the screens with only wait, click and show.
    /// </summary>
    public class MarketNewPlayerTests
    {
        [Fact]
        public void AFreshMarketsTwoStartingRidesServeShoppers()
        {
            Host.Game game = Boot.StartMarket();
            game.Wait(90f);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            Assert.True(market.GetStatistic("ATTENDEDCUSTOMERS_FERRIS_WHEEL") > 0);
            Assert.True(market.GetStatistic("ATTENDEDCUSTOMERS_SHOOTING_GALLERY") > 0);
        }
    }
}
