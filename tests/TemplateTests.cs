/*
 * End-to-end tests that start the game host through Boot or Host.Game, let simulated time run with
 * Wait, and then assert on scene objects, services from the project's Zenject container, server
 * error codes and the market's saved state. Every test starts its own game. Callback-style server
 * calls go through Answer, which turns them into an error code. The market tests start a second
 * game on the same data path, so what the first game saved is loaded again.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.IdleMarket.UI.Popups;
using Zaltanix.Kernel;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.game.chat;
using zaltanix.coreserver.calls;
using zaltanix;
using zaltanix.kernel;
using zaltanix.ranking;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Saves;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// 002's game template: the splash's login errors, app-launch tracking and region chat, the
    /// ranking and the friends through the server.
    /// </summary>
    public class TemplateTests
    {
        /// <summary>
        /// Read again on each access rather than cached, so after a restart it gives whatever
        /// ProjectContext.Instance is at that moment.
        /// </summary>
        private static DiContainer Container => ProjectContext.Instance.Container;

        /// <summary>
        /// Starts a game and lets two seconds run before the test resolves services. The tests that
        /// call the server begin here.
        /// </summary>
        private static Host.Game StartLoggedIn()
        {
            Host.Game game = Boot.Start();
            game.Wait(2f);
            return game;
        }

        /// <summary>
        /// Runs a call through the engine and returns its error code once it is answered.
        /// </summary>
        private static int Answer(Host.Game game, Action<Action<CallBase>, Action<CallBase>> call)
        {
            // -1 stays if no reply comes within the wait. Success and failure both write the same
            // field, so callers compare codes, not which callback ran.
            int errorCode = -1;
            call(reply => errorCode = reply.errorCode, reply => errorCode = reply.errorCode);
            // Only half a second of game time is given, so a later reply leaves -1.
            game.Wait(0.5f);
            return errorCode;
        }

        [Fact]
        public void ALoginErrorShowsOnTheSplashAndARefusedVersionOpensTheNewVersionPopup()
        {
            // The port comes from Boot.FreePort instead of Boot.ServerPort, so the login call
            // fails and the splash shows its connection error.
            Host.Game game = Host.Game.Start(Boot.NewDataPath(), Boot.FreePort());
            game.Wait(2f);
            Assert.True(GameObject.Find("PopupError").activeSelf);
            Assert.Equal("Connection error", GameObject.Find("PopupError").GetComponentInChildren<TextMeshProUGUI>().text);

            // The true argument includes inactive objects, which the popup is until a version
            // error arrives. Single fails unless exactly one exists.
            NewVersionPopup popup = Object.FindObjectsOfType<NewVersionPopup>(true).Single();
            Assert.False(popup.gameObject.activeSelf);
            // Publishes the same event a refused login would, with the update-required code as the
            // server's error.
            Container.Resolve<IMessageBusGlobalSubscriber>().Notify(new LoginErrorEvent(ErrorCodes.ResultCallError, ErrorCodes.ClientVersionRequireUpdate));
            game.Wait(1.5f);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("v0.1", popup.transform.Find("VersionLabel").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void TheDaysFirstSessionIsTrackedAtLaunchAndTheChatTakesTheDeviceRegion()
        {
            Host.Game game = Boot.Start();
            TaskTrackAppLaunch appLaunch = null;
            // The handler is added before the first frame, so the task is caught in whichever
            // scene brings it. The ?? keeps the first one found, including inactive ones.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => appLaunch = appLaunch ?? Object.FindObjectOfType<TaskTrackAppLaunch>(true);
            // The splash's app launch, on the day's first session, builds its resource snapshot for its event and goes on.
            bool launched = false;
            // At most sixty frames of Host.Game.FrameTime, stopping as soon as the task reports
            // completed.
            for (int frame = 0; frame < 60 && !launched; frame++)
            {
                game.Wait(Host.Game.FrameTime);
                launched = appLaunch != null && appLaunch.completed;
            }
            Assert.True(launched);
            Assert.True(Container.Resolve<UserController>().View.Model.isfirstSessionOfDay);
            Assert.Equal(Application.systemLanguage.ToString(), Container.Resolve<ChatController>().chatRegion);
        }

        [Fact]
        public void ASeasonRewardsThePlayersPlaceInTheRankingRefreshedFromTheServer()
        {
            Host.Game game = StartLoggedIn();
            var rankings = Container.Resolve<Zaltanix.Game.RankingController>();
            // Fills the ELO ranking from the server. The place below depends on this answer being
            // ResultOK.
            Assert.Equal(ErrorCodes.ResultOK, Answer(game, (ok, fail) => rankings.Refresh("ELO", ok, fail)));
            string me = Container.Resolve<UserModel>("localplayer").id_user;
            IRankingModel ranking = rankings.GetRanking("ELO");
            // The place is one-based: the index of the player's single entry plus one. Index 0
            // gives place 1, which puts ELO_ABOVE at position 0.
            int place = Enumerable.Range(0, ranking.GetRankingCount()).Single(i => ranking.GetRankingItem(i).id_user == me) + 1;

            // The place above the player's is checked first and not earned.
            foreach (var (id, position) in new[] { ("ELO_ABOVE", place - 1), ("ELO_PLACE", place) })
            {
                // Both rewards carry the season's "ELO_" prize prefix and are registered under
                // their own ids.
                ISeasonReward reward = Container.Resolve<SeasonRewardFactory>().Create();
                reward.AssociateWith(new SeasonRewardStaticModel { id = id, position = position });
                Container.Resolve<IWarehouse<ISeasonReward>>().Register(id, reward);
            }
            ISeason season = Container.Resolve<SeasonFactory>().Create();
            season.AssociateWith(new SeasonStaticModel { id = "S", prizes_prefix = "ELO_", ranking_names = new[] { "ELO" } });
            Container.Resolve<IWarehouse<ISeason>>().Register("S", season);
            // Runs only after both rewards and the season are registered, so the references
            // between them can be resolved.
            Container.Resolve<IWarehouse<ISeason>>().ResolveAllReferences();

            // Of the two candidates, only ELO_PLACE's position equals the player's place.
            Assert.Equal("ELO_PLACE", Container.Resolve<SeasonSystem>().SelectReward(me, "ELO", "S").Id);
        }

        [Fact]
        public void FriendsAreInvitedCancelledAndRefreshedByTheServersRules()
        {
            Host.Game game = StartLoggedIn();
            // A new device GUID registers a second user straight on the server. Its id is read
            // from the JSON reply's user.id_user.
            string body = "{\"device\":\"" + Guid.NewGuid() + "\"}";
            HttpResponseMessage reply = new HttpClient().PostAsync("http://127.0.0.1:" + Boot.ServerPort + "/user/register", new StringContent(body, Encoding.UTF8, "application/json")).Result;
            string other = (string)JObject.Parse(reply.Content.ReadAsStringAsync().Result)["user"]["id_user"];
            FriendsSystem friends = Container.Resolve<FriendsSystem>();

            // The server's rules in order: an unknown id is invalid, and accepting needs a pending
            // invite. The first invite succeeds and a repeat is already pending. A cancel clears
            // the invite, so a remove then finds no friendship.
            Assert.Equal(ErrorCodes.FriendsInvalidUser, Answer(game, (ok, fail) => friends.Invite("nobody", ok, fail)));
            Assert.Equal(ErrorCodes.FriendsUserNotPending, Answer(game, (ok, fail) => friends.Accept(other, ok, fail)));
            Assert.Equal(ErrorCodes.ResultOK, Answer(game, (ok, fail) => friends.Invite(other, ok, fail)));
            Assert.Equal(ErrorCodes.FriendsUserAlreadyPending, Answer(game, (ok, fail) => friends.Invite(other, ok, fail)));
            Assert.Equal(ErrorCodes.ResultOK, Answer(game, (ok, fail) => friends.Cancel(other, ok, fail)));
            Assert.Equal(ErrorCodes.FriendsNotFriends, Answer(game, (ok, fail) => friends.Remove(other, ok, fail)));
            // Refresh already has the (ok, fail) shape, so it passes as a method group.
            Assert.Equal(ErrorCodes.ResultOK, Answer(game, friends.Refresh));
            Assert.NotNull(friends.Friends);
        }
   
        [Fact]
        public void TimeAwayFakedByTheKernelSettingsIsSimulatedOnlyForASavedMarket()
        {
            string device = Boot.NewDataPath();
            Host.Game game = Boot.Start(device);
            // Set on each start; with 1, the second start finds its market about 3600 seconds old.
            Host.Scenes.kernelSettings.forceTimeElapsed = 1;
            game.Wait(3f);
            MarketModel market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            // A new market has timestamp 0, so the first start simulates no time away.
            Assert.Equal(0, market.timestamp);
            // Time away is simulated only when no tutorial starts: the market's tutorials are done.
            foreach (Zaltanix.IdleMarket.Tutorial.ETutorial tutorial in Host.Scenes.TutorialAwaits.Keys) Object.FindObjectOfType<GameplaySystem>().TutorialSystem.Complete(tutorial);
            // Saved to the data path that the second Boot.Start reuses.
            Object.FindObjectOfType<SaveSystem>().Save(false);

            game = Boot.Start(device);
            Host.Scenes.kernelSettings.forceTimeElapsed = 1;
            game.Wait(3f);
            market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            // The ten-second margin covers the game time that passes before this check.
            Assert.InRange(Container.Resolve<ServerTimeController>().GetServerTimestamp() - market.timestamp, 3600, 3610);
            // The hour's earnings wait in the welcome-back popup until it is closed.
            double money = market.money, pending = market.moneyPending;
            Assert.True(pending > 0);
            // The welcome-back task stays incomplete while the popup holds the pending money.
            Assert.False(GameObject.Find("TaskShowWelcomeBackMenu").GetComponent<zaltanix.taskmanager.Task>().completed);
            Assert.True(game.Click("CloseButton"));
            game.Wait(3f);
            Assert.True(GameObject.Find("TaskShowWelcomeBackMenu").GetComponent<zaltanix.taskmanager.Task>().completed);
            Assert.Equal(0, market.moneyPending);
            // At least, not equal, because the market keeps earning during the three-second wait.
            Assert.True(market.money >= money + pending);
        }

        [Fact]
        public void OrdersPaidOutsideTheGameGrantTheirDiamondsAndItemsOnceAfterThreeSeconds()
        {
            Host.Game game = StartLoggedIn();
            int diamonds = DataManager.GetCount(1);

            // Order ids mapped to counts: 2 once, 6 twice and 7 once.
            GMGSDK.SendMissOrders(new System.Collections.Generic.Dictionary<string, int> { { "2", 1 }, { "6", 2 }, { "7", 1 } });
            game.Wait(2.5f);
            // At 2.5 seconds nothing has been granted yet; by 3.5 seconds the grant has arrived.
            Assert.Equal(diamonds, DataManager.GetCount(1));
            game.Wait(1f);
            Assert.Equal(diamonds + 500 + 2 * 14000, DataManager.GetCount(1));
            Assert.Equal(1, DataManager.GetCount(3));
            game.Wait(3f);
            // Three seconds later the total is still 500 + 28000 = 28500, so the orders are not
            // granted a second time.
            Assert.Equal(diamonds + 28500, DataManager.GetCount(1));
        }
   
        [Fact]
        public void ALevelEntersTheTemplatesSceneWhoseModelIsTheLocalPlayersAndTheEditorOpensItsMenus()
        {
            Host.Game game = StartLoggedIn();
            Kernel kernel = Object.FindObjectOfType<Kernel>();
            // What a level cell's click does.
            kernel.EnterScene(kernel.settings.GetSceneById(2), (LoadingScreen)null);
            game.Wait(1f);

            Assert.Equal(Host.Scenes.TemplateLevel, kernel.currentScene.sceneName);
            // The level's own SceneContext, found by scene name. Single requires exactly one.
            DiContainer level = Object.FindObjectsOfType<SceneContext>().Single(c => c.gameObject.scene.name == Host.Scenes.TemplateLevel).Container;
            // The unnamed binding must resolve to the very instance bound as "localplayer".
            Assert.Same(level.Resolve<IGameDynamicModel>("localplayer"), level.Resolve<IGameDynamicModel>());
            // The pool named LevelCellView shows a cell for the data, and the cell is cast to its
            // view to read its label.
            var cell = (zaltanix.game.ui.LevelCellView)level.Resolve<Zaltanix.Frameworks.MVC.PooledByTypeController>().FindPool("LevelCellView").Show(new zaltanix.game.LevelData { text = "Level 3" });
            Assert.Equal("Level 3", cell.text.text);

            zaltanix.gameeditor.GameEditor editor = zaltanix.gameeditor.GameEditor.instance;
            Assert.Same(Host.Scenes.gameEditorSettings, editor.settings);
            // The menu bar's tab, then what the TestUI menu's button and TestUI2's back button call.
            editor.OpenMenu("TestUI");
            zaltanix.game.ui.TestUIGameEditorMenu.instance.DrawEditor();
            editor.PushMenu("TestUI2");
            zaltanix.game.ui.TestUIGameEditorMenu2.instance.DrawEditor();
            // Undoes the PushMenu before the CoreServer tab opens.
            editor.PopMenu();
            editor.OpenMenu("CoreServer");
            zaltanix.game.ui.CoreServerGameEditorMenu.instance.DrawEditor();
        }

        [Fact]
        public void TheEditorsPlayerMenuInTheMarketRegistersANewUserAndReloginsTheOneItOpenedWith()
        {
            Host.Game game = Boot.StartMarket();
            // The same UserModel instance is read again later, so Register and Relogin must
            // rewrite its id in place.
            UserModel player = Container.Resolve<UserModel>("localplayer");
            string first = player.id_user;
            Assert.False(string.IsNullOrEmpty(first));

            // The editor's tab, then the menu's buttons, as the finger presses them.
            Assert.True(game.Click("Player"));
            game.Wait(0.1f);
            // Show returns the matching on-screen text, which ends in a newline.
            Assert.Equal("ID: " + first + System.Environment.NewLine, Host.Game.Show("ID:"));
            Assert.True(game.Click("Register"));
            game.Wait(3f);
            string registered = player.id_user;
            Assert.False(string.IsNullOrEmpty(registered));
            Assert.NotEqual(first, registered);

            // Relogin goes back to the user the game started with, not the newly registered one.
            Assert.True(game.Click("Relogin"));
            game.Wait(3f);
            Assert.Equal(first, player.id_user);
        }
    }
}
