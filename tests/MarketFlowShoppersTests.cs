using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;

namespace Game.Tests
{
    public class MarketFlowShoppersTests
    {
        [Fact]
        public void NoShopperIsCreatedPastTheCapOnLiveShoppers()
        {
            Host.Game game = Boot.StartMarket();
            Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>().TutorialSystem.FinishTutorial(Zaltanix.IdleMarket.Tutorial.ETutorial.Basic);
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            market.DisableCarSpawn();
            PeopleSystem people = market.PeopleSystem;
            int created = 0;
            while (people.CreateNormalClient() != null)
            {
                created++;
            }
            Assert.InRange(created, 1, people.MAX_SIMULATENOUS_PEOPLE);
            Assert.Null(people.CreateNormalClient());
            game.Wait(1f);
        }
    }
}
