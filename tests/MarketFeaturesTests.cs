using System.Collections.Generic;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using Xunit;
using zaltanix.input;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Kernel;
using Zaltanix.Server.Engine.Events;
using Zenject;
using Host;

namespace Game.Tests
{
    /// <summary>
    /// The market's features inside "Market - Game": tutorials, the gacha reveal, quests, premium
    /// research, the review prompt, the camera and the feedback helpers.
    /// </summary>
    public class MarketFeaturesTests
    {
        private static Host.Game StartMarket(List<string> replies = null)
        {
            Host.Game game = Boot.Start();
            if (replies != null)
            {
                ProjectContext.Instance.Container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallSuccessEvent>(e => replies.Add(((CallSuccessEvent)e).Reply));
            }
            Assert.True(WaitFor(game, () => Object.FindObjectOfType<GameplaySystem>()?.IsRunning == true));
            return game;
        }

        private static bool WaitFor(Host.Game game, System.Func<bool> condition, float seconds = 10)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(2);
            }
            return condition();
        }

        private static T Resolve<T>()
        {
            return Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();
        }

        private static TutorialSystem Tutorials => Object.FindObjectOfType<GameplaySystem>().TutorialSystem;

        [Fact]
        public void ANewMarketStartsTheBasicTutorialKeepsEachStepAndSendsTheLastToTheServer()
        {
            var replies = new List<string>();
            Host.Game game = StartMarket(replies);
            TutorialSystem tutorials = Tutorials;

            Assert.Equal(ETutorial.Basic, tutorials.Controller.CurrentTutorial);
            Assert.True(tutorials.IsAnyTutorialRunning);
            Assert.False(tutorials.ShouldStartTutorial(ETutorial.UpgradeParking));

            tutorials.CompleteStep(ETutorial.Basic, 1);
            Assert.Equal(1, PlayerPrefs.GetInt("Basic"));
            game.Wait(0.5f);
            Assert.DoesNotContain(replies, r => r.Contains("\"chapter\":\"Basic\""));

            tutorials.FinishTutorial(ETutorial.Basic);
            Assert.True(WaitFor(game, () => replies.Exists(r => r.Contains("\"chapter\":\"Basic\"") && r.Contains("\"level\":2"))));
            Assert.False(tutorials.IsAnyTutorialRunning);
            Assert.True(tutorials.ShouldStartTutorial(ETutorial.UpgradeShop));
            Assert.False(tutorials.ShouldStartTutorial(ETutorial.UpgradeParking));
        }

        [Fact]
        public void TheTutorialsFsmRunsItsDialogPointerCameraAndInputLocksAndPauseToItsEndThenUnlocksTheInput()
        {
            Host.Game game = StartMarket();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            TutorialsController controller = Tutorials.Controller;
            FilteredInputModule input = Tutorials.Input;
            PlayMakerFSM fsm = controller.CurrentController;
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Intro"));
            Assert.Equal("TutorialBackgroundButton", input.clickableObject);

            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            Assert.Equal("QuestsButton", input.clickableObject);
            Assert.True(controller.IsCameraLocked);
            Vector3 parking = fsm.FsmVariables.GetFsmGameObject("PARKING_CENTER").Value.transform.position;
            Vector3 focus = Object.FindObjectOfType<CameraInputHandler>().CalculateGroundPoint();
            Assert.InRange(Vector3.Distance(new Vector3(parking.x, 0, parking.z), focus), 0, 0.01f);

            gameplay.UiSystem.ShowQuestMenu();
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Cover"));
            Assert.False(gameplay.IsRunning);
            Assert.True(WaitFor(game, () => !controller.IsPlayingAnyTutorial));
            Assert.True(gameplay.IsRunning);
            Assert.Null(input.clickableObject);
            Assert.False(controller.IsCameraLocked);
            Assert.True(Tutorials.IsCompleted(ETutorial.Basic));
        }

        [Fact]
        public void BusEventsReachTheRunningTutorialsFsmAndMoneyPastTheEvolutionPriceStartsTheEvolutionTutorial()
        {
            Host.Game game = StartMarket();
            TutorialSystem tutorials = Tutorials;
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            market.GetModel().money = 5000;
            tutorials.FinishTutorial(ETutorial.Basic);
            var triggers = new (ETutorial, System.Action)[]
            {
                (ETutorial.UpgradeShop, () => market.LevelUpGenerator("SHOOTING_GALLERY")),
                (ETutorial.UpgradeParking, () => market.LevelUpGenerator("PARKING")),
                (ETutorial.MarketingCampaign, () => Object.FindObjectOfType<GameplaySystem>().MarketingSystem.StartMarketingCampaign(Zaltanix.IdleMarket.Marketing.MarketingStaticModel.MarketingType.NEWSPAPER)),
                (ETutorial.UpgradeCheckout, () => market.LevelUpGenerator("SECURITY2")),
            };
            foreach ((ETutorial tutorial, System.Action trigger) in triggers)
            {
                tutorials.StartTutorial(tutorial);
                Assert.True(WaitFor(game, () => tutorials.Controller.CurrentController?.ActiveStateName == "Wait"), tutorial.ToString());
                trigger();
                Assert.True(WaitFor(game, () => !tutorials.IsAnyTutorialRunning), tutorial.ToString());
                Assert.True(tutorials.IsCompleted(tutorial));
            }
            Assert.True(tutorials.IsCompleted(ETutorial.BuildBackery));

            market.AddMoneyAmount(1);
            Assert.False(tutorials.IsAnyTutorialRunning);
            market.AddMoneyAmount(100000);
            Assert.Equal(ETutorial.Evolution, tutorials.Controller.CurrentTutorial);
        }

        [Fact]
        public void TheTutorialDialogTypesItsTextAndTheFirstClickCompletesItAndTheNextDismissesIt()
        {
            Host.Game game = Boot.Start();
            TutorialDialog dialog = null;
            Assert.True(WaitFor(game, () => (dialog = Object.FindObjectOfType<TutorialDialog>()) != null && dialog.IsVisible));
            TextMeshProUGUI label = GameObject.Find("Message").GetComponent<TextMeshProUGUI>();
            Assert.Equal("Welcome! Your customers park here.", label.text);
            Assert.InRange(label.maxVisibleCharacters, 0, label.text.Length - 1);

            game.Click("TutorialBackgroundButton");
            Assert.Equal(label.text.Length, label.maxVisibleCharacters);
            Assert.Equal("Intro", Tutorials.Controller.CurrentController.ActiveStateName);

            game.Click("TutorialBackgroundButton");
            Assert.True(WaitFor(game, () => !dialog.IsVisible && PlayerPrefs.GetInt("Basic") == 1));
        }
    }
}
