/*
 * Boots the host with Boot.Start or Boot.StartMarket and checks menus, popups, localised labels
 * and tutorials, mostly through the container of ProjectContext. Work that takes several frames is
 * awaited with WaitFor, which advances game time and real time up to a limit. Menus are fetched
 * through MenuProvider's callback by GetMenu. The tutorial test listens for server replies on the
 * global bus and swaps the resume steps in the tutorial's FSM for StepNotReached.
 */
using System.Collections.Generic;
using DoozyUI;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.input;
using zaltanix.tutorial;
using zaltanix.tutorial.actions;
using zaltanix.ui;
using Zaltanix.Kernel;
using Zaltanix.Server.Engine.Events;
using Zenject;
using Host;

namespace Game.Tests
{
    /// <summary>
    /// 003's menus, popups, tutorials and localised labels as the host's scenes join them.
    /// </summary>
    public class MenusAndTutorialsTests
    {
        /// <summary>
        /// A step that resumes while the saved progress has not reached it.
        /// </summary>
        private class StepNotReached : ResumableTutorialStep
        {
            /// <summary>
            /// Compares the tutorial's saved progress with the step number set on this action.
            /// </summary>
            public override bool ShouldResume()
            {
                return Owner.GetComponent<TutorialController>().GetProgress() < tutorialStep.Value;
            }
        }

        /// <summary>
        /// Polls until the condition holds or 5 s of real time pass, advancing the game 0.05 s and
        /// sleeping 5 ms each round. The condition is checked once more at the end, so a success on
        /// the last round still counts.
        /// </summary>
        private static bool WaitFor(Host.Game game, System.Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < 5)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(5);
            }
            return condition();
        }

        /// <summary>
        /// Asks MenuProvider for the menu and returns whatever its callback delivered within 0.1 s
        /// of game time, or null if the callback has not run.
        /// </summary>
        private static T GetMenu<T>(Host.Game game, string name) where T : Component
        {
            T menu = null;
            ProjectContext.Instance.Container.Resolve<MenuProvider>().GetMenu<T>(name, loaded => menu = loaded);
            game.Wait(0.1f);
            return menu;
        }

        [Fact]
        public void TheSplashPreloadsAVideoAndShowsTheMainMenuMovedOutOfItsUnloadedScene()
        {
            Host.Game game = Boot.Start();
            MenuController controller = ProjectContext.Instance.Container.Resolve<MenuController>();
            zaltanix.video.TaskPreloadVideoAd preloadVideoAd = null;
            // The preload task is found once it exists, then awaited until it completes.
            Assert.True(WaitFor(game, () => (preloadVideoAd = Object.FindObjectOfType<zaltanix.video.TaskPreloadVideoAd>()) != null));
            Assert.True(WaitFor(game, () => preloadVideoAd.completed));

            Assert.True(WaitFor(game, () => controller.currentMenu != null));
            game.Wait(0.2f);

            Assert.Equal("MainMenu", controller.currentMenu.name);
            Assert.True(controller.currentMenu.isVisible);
            // The main menu sits under the provider's container while the menus scene is unloaded
            // and no UIManager remains.
            Assert.Same(ProjectContext.Instance.Container.Resolve<MenuProvider>().uiContainer, controller.currentMenu.transform.parent);
            Assert.False(SceneManager.GetSceneByName(Scenes.MenusScene).isLoaded);
            Assert.Null(Object.FindObjectOfType<UIManager>());
        }

        [Fact]
        public void TheMainMenusVideoButtonPlaysAVideoAndTheMarketGoesOn()
        {
            Host.Game game = Boot.StartMarket();
            Assert.True(WaitFor(game, () => Object.FindObjectOfType<Zaltanix.IdleMarket.GameplaySystem>() != null));
            zaltanix.video.VideoAdSystem videos = ProjectContext.Instance.Container.Resolve<zaltanix.video.VideoAdSystem>();
            // Counts taken before the video, so that afterwards one more video is counted and the
            // market has earned in the meantime.
            int watched = videos.VideosWatchedToday;
            double money = Boot.Market().money;

            Assert.True(game.Click("VideoAdsButton"));
            game.Wait(10f);
            Assert.Equal(watched + 1, videos.VideosWatchedToday);
            Assert.True(Boot.Market().money > money);
        }

        [Fact]
        public void TheBackdropFollowsTheTopPopupAndItsClickClosesItUnlessInputIsFiltered()
        {
            Host.Game game = Boot.Start();
            PopupMenu confirm = GetMenu<PopupMenu>(game, "ConfirmPopup");
            PopupMenu reward = GetMenu<PopupMenu>(game, "RewardPopup");
            PopupBackground background = ProjectContext.Instance.Container.Resolve<PopupBackground>();
            MenuController controller = ProjectContext.Instance.Container.Resolve<MenuController>();

            // Although confirm is shown after reward, reward is the popup on top, and the backdrop
            // takes sorting order 29.
            reward.Show();
            confirm.Show();
            game.Wait(0.1f);
            Assert.Same(reward, controller.PeekTopPopup());
            Assert.Equal(29, background.canvas.sortingOrder);

            // With the filter set to another object, the click still lands but does not close the
            // popup.
            ProjectContext.Instance.Container.Resolve<FilteredInputModule>().clickableObject = "TutorialButton";
            Assert.True(game.Click("PopupBackground"));
            Assert.True(reward.isVisible);

            ProjectContext.Instance.Container.Resolve<FilteredInputModule>().clickableObject = null;
            // Without a filter the click closes the top popup, confirm becomes the top popup and
            // the backdrop drops to 19.
            game.Click("PopupBackground");
            Assert.False(reward.isVisible);
            Assert.Same(confirm, controller.PeekTopPopup());
            Assert.Equal(19, background.canvas.sortingOrder);
            game.Wait(0.1f);
            // Closing the last popup hides the backdrop as well.
            game.Click("PopupBackground");
            Assert.False(confirm.isVisible || background.isVisible);
        }

        [Fact]
        public void LabelsShowTheirKeysTextInTheDevicesLanguage()
        {
            // Set before booting so that the labels start in that language, and the finally block
            // restores English for the other tests.
            Engine.SystemLanguage = SystemLanguage.ChineseSimplified;
            try
            {
                Host.Game game = Boot.Start();
                game.Wait(0.5f);
                TextLocalize label = GetMenu<PopupMenu>(game, "ConfirmPopup").GetComponentInChildren<TextLocalize>();
                Assert.Equal("确认", label.GetComponent<TextMeshProUGUI>().text);
                Assert.Equal("点击这里", GameObject.Find("Hint").GetComponent<TextMeshPro>().text);

                // Both the global language and this label are switched, after which the label
                // shows the English text.
                Language.SwitchLanguage(LanguageCode.EN);
                label.SwitchLanguage(LanguageCode.EN);
                Assert.Equal("Confirm", label.GetComponent<TextMeshProUGUI>().text);
            }
            finally
            {
                Engine.SystemLanguage = SystemLanguage.English;
            }
        }

        [Fact]
        public void ATutorialResumesAtItsSavedStepAndItsProgressReachesTheServer()
        {
            Host.Game game = Boot.Start();
            DiContainer container = ProjectContext.Instance.Container;
            var replies = new List<string>();
            // Server replies are collected to follow the tutorial's progress as the server records
            // it.
            container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallSuccessEvent>(e => replies.Add(((CallSuccessEvent)e).Reply));
            game.Wait(0.5f);
            TaskInitTutorial task = Object.FindObjectOfType<TaskInitTutorial>();
            TutorialController tutorial = task.tutorial;
            Assert.True(WaitFor(game, () => replies.Exists(r => r.Contains("\"tutorial_welcome\"") && r.Contains("\"level\":1"))));
            Assert.True(tutorial.isRunning && container.Resolve<FilteredInputModule>().isFilterEnabled);

            // Stops the running tutorial and saves progress level 1, which the replaced resume
            // checks below compare against.
            task.StopTutorial();
            var dynamicModel = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            dynamicModel.progress[tutorial.progressId] = new Zaltanix.Core.Game.Base.Model.Progress.ProgressDynamicModel { id = tutorial.progressId, currentLevel = 1 };
            // The first action of each resume state is replaced by StepNotReached with the same
            // step number.
            foreach (string state in new[] { "Resume1", "Resume2" })
            {
                FsmState resume = tutorial.fsm.Fsm.GetState(state);
                int step = ((ResumableTutorialStep)resume.Actions[0]).tutorialStep.Value;
                resume.Actions = new FsmStateAction[0];
                resume.AddAction(new StepNotReached { tutorialStep = step });
            }
            tutorial.Enable();

            // Once enabled again, the tutorial runs to the end: the server records level 100000,
            // the tutorial stops, the input filter turns off and the task completes.
            Assert.True(WaitFor(game, () => replies.Exists(r => r.Contains("\"tutorial_welcome\"") && r.Contains("\"level\":100000"))));
            Assert.False(tutorial.isRunning || container.Resolve<FilteredInputModule>().isFilterEnabled);
            Assert.True(task.completed);
        }
    }
}
