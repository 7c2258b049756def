using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Tutorial;

namespace Game.Tests
{
    public class MarketFlowReturnTests
    {
        /// <summary>
        /// The player comes back an hour later (a server whose clock is an hour ahead): the market
        /// places parked planes and shoppers at once instead of starting empty.
        /// </summary>
        [Fact]
        public void ComingBackAfterTimeAwayPlacesParkedPlanesAndTheirShoppersAtOnce()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.StartMarket(dataPath);
            foreach (ETutorial tutorial in Host.Scenes.TutorialAwaits.Keys) Object.FindObjectOfType<GameplaySystem>().TutorialSystem.Complete(tutorial);
            Assert.False(game.Execute("quit", new System.IO.StringWriter()));

            int later = Boot.FreePort();
            Boot.StartServer(later, 3600);
            Host.Game.Start(dataPath, later).Wait(3f);

            Assert.True(Object.FindObjectOfType<CarSystem>().CarsParkedCount > 0);
            Assert.NotEmpty(Object.FindObjectsOfType<Man>());
        }
    }
}
