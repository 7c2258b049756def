/*
 * Tests the market's features in a running host. StartMarket boots the game and waits until the
 * GameplaySystem reports it is running, and can record every server reply carried by
 * CallSuccessEvent. WaitFor polls the game in short steps until a condition holds or ten seconds
 * of real time pass. Many tests resolve market services through Container, which reads the
 * GameplaySystem's private container by reflection, and reach private fields through Scenes.Get
 * and Scenes.Set. StartWithoutTutorial unlocks the input and finishes the Basic tutorial, so later
 * features run without the tutorial's input lock.
 */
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
        private static Host.Game StartMarket(List<string> replies = null, string dataPath = null)
        {
            Host.Game game = Boot.Start(dataPath);
            // Replies are subscribed to before the wait, so the replies to the splash's calls are
            // recorded too.
            if (replies != null)
            {
                // The handler's argument is cast to CallSuccessEvent to read its Reply text.
                ProjectContext.Instance.Container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallSuccessEvent>(e => replies.Add(((CallSuccessEvent)e).Reply));
            }
            // There is no GameplaySystem until the market scene has loaded. `?.` gives null then,
            // and `== true` turns that null into false.
            Assert.True(WaitFor(game, () => Object.FindObjectOfType<GameplaySystem>()?.IsRunning == true));
            return game;
        }

        private static bool WaitFor(Host.Game game, System.Func<bool> condition, float seconds = 10)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // The time limit is measured on the Stopwatch in real time, so it holds however far
            // game.Wait advances the game.
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(2);
            }
            // The condition is checked once more on return, so a condition met on the last step
            // still counts as success.
            return condition();
        }

        private static T Resolve<T>()
        {
            return Object.FindObjectOfType<SceneContext>().Container.Resolve<T>();
        }

        /// <summary>
        /// This property looks the system up on each access, so it always reads the current scene's
        /// instance.
        /// </summary>
        private static TutorialSystem Tutorials => Object.FindObjectOfType<GameplaySystem>().TutorialSystem;

        [Fact]
        public void ANewMarketStartsTheBasicTutorialKeepsEachStepAndSendsTheLastToTheServer()
        {
            var replies = new List<string>();
            Host.Game game = StartMarket(replies);
            TutorialSystem tutorials = Tutorials;

            // A new data path makes a new market, and a new market opens in the Basic tutorial.
            Assert.Equal(ETutorial.Basic, tutorials.Controller.CurrentTutorial);
            Assert.True(tutorials.IsAnyTutorialRunning);
            Assert.Equal(0, tutorials.FindCheckpoint(ETutorial.UpgradeParking));
            Assert.False(tutorials.ShouldStartTutorial(ETutorial.UpgradeParking));

            tutorials.CompleteStep(ETutorial.Basic, 1);
            // A finished step is saved in PlayerPrefs under the tutorial's name.
            Assert.Equal(1, PlayerPrefs.GetInt("Basic"));
            game.Wait(0.5f);
            // After 0.5 s no reply mentions chapter Basic, so completing a step alone sends
            // nothing to the server.
            Assert.DoesNotContain(replies, r => r.Contains("\"chapter\":\"Basic\""));

            tutorials.FinishTutorial(ETutorial.Basic);
            // Finishing the tutorial sends it: the reply carries chapter Basic at level 2.
            Assert.True(WaitFor(game, () => replies.Exists(r => r.Contains("\"chapter\":\"Basic\"") && r.Contains("\"level\":2"))));
            Assert.False(tutorials.IsAnyTutorialRunning);
            Assert.True(tutorials.ShouldStartTutorial(ETutorial.UpgradeShop));
            // Once Basic is done, UpgradeShop may start but UpgradeParking may not yet.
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
            // In the Intro state only the tutorial's background button takes clicks.
            Assert.Equal("TutorialBackgroundButton", input.clickableObject);

            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            Assert.Equal("QuestButton", input.clickableObject);
            // In the Wait state the input is narrowed to the quest button and the camera is
            // locked.
            Assert.True(controller.IsCameraLocked);

            gameplay.UiSystem.ShowQuestMenu();
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Cover"));
            // Opening the quest menu moves the state machine to Cover, and the gameplay pauses.
            Assert.False(gameplay.IsRunning);
            Assert.True(WaitFor(game, () => !controller.IsPlayingAnyTutorial));
            Assert.True(gameplay.IsRunning);
            Assert.Null(input.clickableObject);
            // At the tutorial's end the gameplay runs again, the input filter is cleared to null
            // and the camera is unlocked.
            Assert.False(controller.IsCameraLocked);
            Assert.True(Tutorials.IsCompleted(ETutorial.Basic));
        }

        [Fact]
        public void BusEventsReachTheRunningTutorialsFsmAndMoneyPastTheEvolutionPriceStartsTheEvolutionTutorial()
        {
            Host.Game game = StartMarket();
            TutorialSystem tutorials = Tutorials;
            MarketSystem market = Object.FindObjectOfType<MarketSystem>();
            // 5000 money pays for the level-ups in the triggers below.
            market.GetModel().money = 5000;
            tutorials.FinishTutorial(ETutorial.Basic);
            var triggers = new (ETutorial, System.Action)[]
            {
                (ETutorial.UpgradeShop, () => market.LevelUpGenerator("SHOOTING_GALLERY")),
                (ETutorial.UpgradeParking, () => market.LevelUpGenerator("PARKING")),
                (ETutorial.MarketingCampaign, () => Object.FindObjectOfType<GameplaySystem>().MarketingSystem.StartMarketingCampaign(Zaltanix.IdleMarket.Marketing.MarketingStaticModel.MarketingType.NEWSPAPER)),
                (ETutorial.UpgradeCheckout, () => market.LevelUpGenerator("SECURITY2")),
                (ETutorial.BuildBackery, () => market.LevelUpGenerator("FERRIS_WHEEL")),
            };
            foreach ((ETutorial tutorial, System.Action trigger) in triggers)
            {
                // A tutorial may already be running after the previous one ended or after Basic,
                // so a new one is started only when none runs.
                if (!tutorials.IsAnyTutorialRunning) tutorials.StartTutorial(tutorial);
                // Each trigger is fired only in the Wait state, where the state machine listens
                // for the bus event that the trigger raises.
                Assert.True(WaitFor(game, () => tutorials.Controller.CurrentController?.ActiveStateName == "Wait"), tutorial.ToString());
                trigger();
                Assert.True(WaitFor(game, () => !tutorials.IsAnyTutorialRunning), tutorial.ToString());
                Assert.True(tutorials.IsCompleted(tutorial));
            }

            market.AddMoneyAmount(1);
            // Adding 1 money stays below the evolution price, so no tutorial starts.
            Assert.False(tutorials.IsAnyTutorialRunning);
            market.AddMoneyAmount(100000);
            // Passing the price starts the Evolution tutorial at once, which is checked without
            // waiting.
            Assert.Equal(ETutorial.Evolution, tutorials.Controller.CurrentTutorial);
        }

        /// <summary>
        /// Each tutorial, once it starts (the later ones start here at once instead of at a later
        /// launch or with money), is played with clicks: on the element it locks the input to, then
        /// on the opened screen's button; the evolution's van comes parked and the last one's plane
        /// brings its people by itself. Once they are done, time away brings the welcome back.
        /// </summary>
        [Fact]
        public void EachTutorialIsPlayedToItsEndWithClicksAndWaitsAndThenTheWelcomeBackShows()
        {
            string dataPath = Boot.NewDataPath();
            // The market gets its own data path so that the restart below loads this run's saves.
            Host.Game game = StartMarket(null, dataPath);
            TutorialSystem tutorials = Tutorials;
            // 1e6 money pays for every level-up the tutorials ask for.
            Boot.Market().money = 1e6;
            // This table gives the second click of each tutorial: a null entry means there is
            // none, and a tutorial missing from the table clicks LevelUpButton.
            var screens = new Dictionary<ETutorial, string> { { ETutorial.Basic, null }, { ETutorial.MarketingCampaign, "FreeCampaignButton" }, { ETutorial.Evolution, null }, { ETutorial.FinishEvolution, null } };
            foreach (ETutorial tutorial in Scenes.TutorialAwaits.Keys)
            {
                // The last one plays in the new market of an evolution, whose parking has room for its plane.
                if (tutorial == ETutorial.FinishEvolution) Object.FindObjectOfType<MarketSystem>().BuyEvolution(2);
                if (!tutorials.IsAnyTutorialRunning) tutorials.StartTutorial(tutorial);
                Assert.True(WaitFor(game, () => tutorials.Controller.CurrentController?.ActiveStateName == "Wait"), tutorial.ToString());
                // The first click goes to whatever element the tutorial has locked the input to.
                if (tutorial != ETutorial.FinishEvolution) Assert.True(game.Click(tutorials.Input.clickableObject), tutorial.ToString());
                game.Wait(0.5f);
                // `is string screen` is false for a null entry, so tutorials without a second
                // screen skip this click.
                if (screens.GetValueOrDefault(tutorial, "LevelUpButton") is string screen) Assert.True(game.Click(screen), tutorial.ToString());
                Assert.True(WaitFor(game, () => !tutorials.IsAnyTutorialRunning), tutorial.ToString());
                Assert.True(tutorials.IsCompleted(tutorial));
            }
            // The quit command returns false.
            Assert.False(game.Execute("quit", new System.IO.StringWriter()));

            int later = Boot.FreePort();
            // A second server starts on a new port with a clock offset of 3600. The host restarts
            // on the same data path against it, and the LabelPopup is expected to appear.
            Boot.StartServer(later, 3600);
            Host.Game.Start(dataPath, later).Wait(3f);
            Assert.NotNull(GameObject.Find("LabelPopup"));
        }

        [Fact]
        public void TheTutorialDialogTypesItsTextAndTheFirstClickCompletesItAndTheNextDismissesIt()
        {
            Host.Game game = Boot.Start();
            TutorialDialog dialog = null;
            // The assignment inside the condition keeps the found dialog for the later checks.
            Assert.True(WaitFor(game, () => (dialog = Object.FindObjectOfType<TutorialDialog>()) != null && dialog.IsVisible));
            TextMeshProUGUI label = GameObject.Find("Message").GetComponent<TextMeshProUGUI>();
            Assert.Equal("Welcome! Open your quests.", label.text);
            // While the text is still typing, fewer characters are visible than the text holds.
            Assert.InRange(label.maxVisibleCharacters, 0, label.text.Length - 1);

            game.Click("TutorialBackgroundButton");
            // The first click shows every character at once, and the state machine stays in Intro.
            Assert.Equal(label.text.Length, label.maxVisibleCharacters);
            Assert.Equal("Intro", Tutorials.Controller.CurrentController.ActiveStateName);

            game.Click("TutorialBackgroundButton");
            // The second click hides the dialog and stores step 1 of Basic.
            Assert.True(WaitFor(game, () => !dialog.IsVisible && PlayerPrefs.GetInt("Basic") == 1));
        }

        private static DiContainer Container => (DiContainer)Scenes.Get(Object.FindObjectOfType<GameplaySystem>(), "_container");

        private static GameplaySystem StartWithoutTutorial(out Host.Game game)
        {
            game = StartMarket();
            GameplaySystem gameplay = Object.FindObjectOfType<GameplaySystem>();
            // The input is unlocked before Basic is finished, so later clicks and detectors are
            // not filtered by the tutorial.
            gameplay.TutorialSystem.UnlockInput();
            gameplay.TutorialSystem.FinishTutorial(ETutorial.Basic);
            return gameplay;
        }

        /// <summary>
        /// The quests with none of those that the login gave.
        /// </summary>
        private static Zaltanix.IdleMarket.Quests.QuestController QuestsWithoutTheLogins(Zaltanix.IdleMarket.Model.MarketGameDynamicModel dynamicModel)
        {
            var quests = Container.Resolve<Zaltanix.IdleMarket.Quests.QuestController>();
            // Both the stored quests and the active slots are emptied, so only quests the test
            // adds can fill the slots.
            dynamicModel.GetQuests().Clear();
            System.Array.Clear(quests.ActiveQuests, 0, quests.ActiveQuests.Length);
            return quests;
        }

        [Fact]
        public void TheGachaRevealShowsThePrizeOnTheMachineAndTheSpareTokensOfAResearchAtItsMaxBecomeMoney()
        {
            GameplaySystem gameplay = StartWithoutTutorial(out Host.Game game);
            var dynamicModel = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            // CLIENTS_SPEED is set to level 3 before the snapshot, so the backup holds that level.
            dynamicModel.premiumResearches["CLIENTS_SPEED"] = new Zaltanix.IdleMarket.PremiumResearch.PremiumResearchDynamicModel { templateId = "CLIENTS_SPEED", level = 3 };
            gameplay.MarketSystem.researchesBackup.TakeSnapshot();
            double money = gameplay.GetMarketModel().money;
            double perMinute = gameplay.GetMarketModel().TotalProductionPerMinute;
            var gacha = Object.FindObjectOfType<Zaltanix.IdleMarket.Gacha.GachaAnimationController>();
            Transform figures = (Transform)Scenes.Get(gacha, "_figureContainer");

            // The prize is 12 CLIENTS_SPEED tokens from the premium machine.
            gameplay.ShowGachaOpeningAnimation(new[] { new zaltanix.coreserver.calls.gachas.GachaPrizesModel { json = "CLIENTS_SPEED", value = 12 } }, Zaltanix.IdleMarket.Gacha.EGachaMachine.Premium);
            Assert.True(gameplay.IsGachaAnimationActive);
            Assert.True(WaitFor(game, () => figures.childCount == 1 && figures.GetChild(0).name.StartsWith("figure_clients_speed")));
            // The premium machine shows the gacha_machine_vip model.
            Assert.Equal("gacha_machine_vip", ((Transform)Scenes.Get(gacha, "_machineContainer")).GetChild(0).name.Replace("(Clone)", ""));
            // The tokens the research cannot use become money: 12 × production per minute × 1.5,
            // so at 10 a minute the gain is 180.
            Assert.Equal(money + 12 * perMinute * 1.5, gameplay.GetMarketModel().money, 3);

            PlayMakerFSM fsm = (PlayMakerFSM)Scenes.Get(gacha, "_playMaker");
            Assert.True(WaitFor(game, () => fsm.ActiveStateName == "Wait"));
            // In the Wait state a click on the background button ends the reveal, removes the
            // figure and deactivates the state machine's object.
            Assert.True(game.Click("_backgroundButton"));
            Assert.True(WaitFor(game, () => !gameplay.IsGachaAnimationActive));
            Assert.Equal(0, figures.childCount);
            Assert.False(fsm.gameObject.activeSelf);
        }

        [Fact]
        public void ResearchLevelsBecomeTheMarketsMultipliersAndTheBackupAndTheDescriptionReadThem()
        {
            StartWithoutTutorial(out Host.Game game);
            DataManager.SetLevel(6001, 3);
            DataManager.SetLevel(6002, 2);
            // RefreshAll recomputes the runtime multipliers from the levels just stored.
            Container.Resolve<Zaltanix.IdleMarket.PremiumResearch.PremiumResearchController>().RefreshAll();
            var runtime = Container.Resolve<Zaltanix.IdleMarket.PremiumResearch.PremiumResearchRuntimeModel>();
            Assert.Equal(1.3f, runtime.peopleSpeedMultiplier, 3);
            Assert.Equal(1.5, runtime.profitsMultiplier, 3);
            Assert.True(runtime.generalManagerAvaiable);
            Assert.True(runtime.qualitySeal);

            var statics = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>();
            Assert.Equal("Customers walk 30% faster", statics.GetResearch("CLIENTS_SPEED").GetDescriptionBonus(3));

            var dynamicModel = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            var backup = Container.Resolve<Zaltanix.IdleMarket.PremiumResearch.PremiumResearchesBackup>();
            dynamicModel.premiumResearches["CLIENTS_SPEED"] = new Zaltanix.IdleMarket.PremiumResearch.PremiumResearchDynamicModel { templateId = "CLIENTS_SPEED", level = 2, tokens = 4 };
            backup.TakeSnapshot();
            dynamicModel.premiumResearches["CLIENTS_SPEED"].level = 3;
            // The snapshot keeps its own level: raising the live level to 3 leaves the backup at
            // 2.
            Assert.Equal(2, backup.Get("CLIENTS_SPEED").level);
            // A research that was absent when the snapshot was taken reads back as null.
            Assert.Null(backup.Get("PROFITS_MULT"));
        }

        [Fact]
        public void AShopsFirstBuildAsksForAReviewAtMostThreeTimesAndYesOpensTheStorePage()
        {
            GameplaySystem gameplay = StartWithoutTutorial(out Host.Game game);
            ReviewSystem review = Container.Resolve<ReviewSystem>();
            gameplay.GetMarketModel().money = 1000;
            Assert.True(gameplay.MarketSystem.LevelUpGenerator("BAKERY"));
            Assert.False(gameplay.UiSystem.HasPopupVisible);
            // The review popup is not shown at once but appears a little later.
            Assert.True(WaitFor(game, () => gameplay.UiSystem.HasPopupVisible));
            Assert.Equal(1, review.AskCount);

            PopupsSystem popups = gameplay.UiSystem.Popups;
            ((UnityEngine.UI.Button)Scenes.Get(Scenes.Get(popups, "_binaryChoicePopup"), "_cancelButton")).onClick.Invoke();
            game.Wait(0.5f);
            Assert.False(gameplay.UiSystem.HasPopupVisible);
            Assert.False(review.HasReviewed);
            review.AskForReview();
            Assert.True(WaitFor(game, () => gameplay.UiSystem.HasPopupVisible));
            ((UnityEngine.UI.Button)Scenes.Get(Scenes.Get(popups, "_binaryChoicePopup"), "_acceptButton")).onClick.Invoke();
            // Accept sends "jumpToGP" through the SDK and records the review.
            Assert.Contains("jumpToGP", GMGSDK.Sent);
            Assert.True(review.HasReviewed);

            PlayerPrefs.SetInt("REVIEW_HAS_REVIEWED", 0);
            PlayerPrefs.SetInt("REVIEW_ASK_COUNT", 3);
            bool finished = false;
            review.AskForReview(() => finished = true);
            // With three asks already used, AskForReview calls its callback at once without
            // asking, and the count stays at 3.
            Assert.True(finished);
            Assert.Equal(3, review.AskCount);
        }

        [Fact]
        public void SwipesPanTheCameraInsideItsBoundsOnlyWhenUnlockedAndPinchesZoomBetweenItsLimits()
        {
            Host.Game game = StartMarket();
            CameraInputHandler input = Object.FindObjectOfType<CameraInputHandler>();
            Camera camera = input.GetComponent<Camera>();
            Vector3 start = input.transform.position;
            // The gesture's x is used for both its position and its pinch delta.
            System.Action<HedgehogTeam.EasyTouch.EvtType, float> raise = (type, x) => HedgehogTeam.EasyTouch.EasyTouch.Raise(type, new HedgehogTeam.EasyTouch.Gesture { position = new Vector2(x, 0), deltaPinch = x });
            Assert.True(WaitFor(game, () => Tutorials.Controller.IsCameraLocked));
            raise(HedgehogTeam.EasyTouch.EvtType.On_SwipeStart, 0);
            raise(HedgehogTeam.EasyTouch.EvtType.On_Swipe, -100000);
            // Swipes leave the camera where it is while the tutorial keeps it locked.
            Assert.Equal(start.x, input.transform.position.x);

            Tutorials.UnlockInput();
            raise(HedgehogTeam.EasyTouch.EvtType.On_SwipeStart, 0);
            raise(HedgehogTeam.EasyTouch.EvtType.On_Swipe, -100000);
            // A swipe of −100000 stops at the bound, x = 70.
            Assert.Equal(70, input.transform.position.x);
            raise(HedgehogTeam.EasyTouch.EvtType.On_SwipeEnd, -100000);
            game.Wait(1f);
            // One second after the swipe ends the camera is still at the bound, and its y never
            // changed.
            Assert.Equal(70, input.transform.position.x);
            Assert.Equal(start.y, input.transform.position.y);

            raise(HedgehogTeam.EasyTouch.EvtType.On_Pinch, 0);
            raise(HedgehogTeam.EasyTouch.EvtType.On_PinchIn, 1e7f);
            // A huge pinch-in stops the orthographic size at its limit of 36.
            Assert.Equal(36, camera.orthographicSize);
            game.Wait(0.5f);
            raise(HedgehogTeam.EasyTouch.EvtType.On_Pinch, 0);
            raise(HedgehogTeam.EasyTouch.EvtType.On_PinchOut, 1e7f);
            // A huge pinch-out stops the size at its other limit of 9.
            Assert.Equal(9, camera.orthographicSize);
        }

        [Fact]
        public void MoneyFeedbackShowsTheAmountATutorialsInputLockStopsAClickDetectorAndTheTimerShowsTheElapsedTime()
        {
            GameplaySystem gameplay = StartWithoutTutorial(out Host.Game game);
            gameplay.MarketSystem.VisualFeedback.ShowMoneyFeedback(1500, Vector3.zero, 3);
            game.Wait(0.1f);
            // 1500 is shown in a short form that contains "1.5".
            Assert.Contains("1.5", ((TextMeshPro)Scenes.Get(Object.FindObjectOfType<MoneyFeedback>(), "_label")).text);

            int clicks = 0;
            ClickDetector detector = new GameObject("Helicopter").AddComponent<ClickDetector>();
            detector.OnClicked = new UnityEngine.UI.Button.ButtonClickedEvent();
            detector.OnClicked.AddListener(() => clicks++);
            // The detector is injected so that it sees the tutorial system's input lock.
            Container.Inject(detector);
            gameplay.TutorialSystem.LockInput("QuestsButton");
            game.Click("Helicopter");
            // With the input locked to QuestsButton, a click on Helicopter is ignored.
            Assert.Equal(0, clicks);
            gameplay.TutorialSystem.UnlockInput();
            game.Click("Helicopter");
            Assert.Equal(1, clicks);

            // 2 × 86400 + 3 × 3600 = 183600 s, shown as "2d 3h".
            gameplay.GetMarketModel().elapsedTime = 2 * 86400 + 3 * 3600;
            Timer timer = (Timer)Scenes.Get(gameplay.MarketSystem, "_timer");
            timer.Show(gameplay.GetMarketModel());
            timer.Refresh();
            Assert.Equal("2d 3h", ((TextMeshProUGUI)Scenes.Get(timer, "_label")).text);

            GameObject bus = new GameObject("Bus");
            Animator animator = bus.AddComponent<Animator>();
            // "Down" lasts 0.5 s and reports its finish before moving on to "Parked".
            animator.AddState("Down", 0.5f).Behaviour(ScriptableObject.CreateInstance<Zaltanix.IdleMarket.Utils.Animations.StateMachineBehaviours.FinishReporter>()).Then("Parked");
            animator.AddState("Parked");
            var view = bus.AddComponent<Zaltanix.IdleMarket.Boosters.Bus.BusBoosterView>();
            Scenes.Set(view, "_animator", animator);
            view.Initialize();
            int landed = 0;
            view.EnterParking(() => landed++);
            game.Wait(0.3f);
            Assert.Equal(0, landed);
            game.Wait(1f);
            // The parking callback has not run at 0.3 s and has run exactly once by 1.3 s.
            Assert.Equal(1, landed);
        }

        private class Plays : MonoBehaviour
        {
            public int count;
            /// <summary>
            /// The animation event calls this method by its name, "Played", so the name must match.
            /// </summary>
            private void Played() => count++;
        }

        [Fact]
        public void ARestartedAnimationLoopPlaysOnceAndAQuestWithoutATemplateIsSkipped()
        {
            GameplaySystem gameplay = StartWithoutTutorial(out Host.Game game);
            GameObject looped = new GameObject("Looped");
            Animation animation = looped.AddComponent<Animation>();
            animation.clip = new AnimationClip { name = "wave", length = 0.5f };
            // The 0.5 s clip fires "Played" 0.1 s in.
            animation.clip.AddEvent(new AnimationEvent { time = 0.1f, functionName = "Played" });
            Plays plays = looped.AddComponent<Plays>();
            var loop = looped.AddComponent<Zaltanix.IdleMarket.Utils.Animations.AnimationLoopWithRandomDelay>();
            Scenes.Set(loop, "_animation", animation);
            Scenes.Set(loop, "_minTimeDelay", 1f);
            // Setting the minimum and maximum to 1 s makes the random delay a fixed 1 s.
            Scenes.Set(loop, "_maxTimeDelay", 1f);
            game.Wait(0.1f);
            loop.ActivateLoop();
            game.Wait(0.7f);
            loop.StopLoop();
            game.Wait(0.1f);
            // The loop is stopped and started again. The count of 2 over 2.9 s matches a single
            // running loop, where a second loop left running would add plays.
            loop.ActivateLoop();
            plays.count = 0;
            game.Wait(2.9f);
            Assert.Equal(2, plays.count);

            var dynamicModel = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            var quests = QuestsWithoutTheLogins(dynamicModel);
            // No template named RETIRED exists, so this quest is skipped and SERVE_CUSTOMERS takes
            // the first slot.
            dynamicModel.SetQuest("q_RETIRED", new Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel { id = "q_RETIRED", template_id = "RETIRED", progress = new float[1], visual_progress = new string[1] });
            dynamicModel.SetQuest("q_SERVE_CUSTOMERS", new Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel { id = "q_SERVE_CUSTOMERS", template_id = "SERVE_CUSTOMERS", progress = new float[1], visual_progress = new string[1] });
            quests.RefreshActiveQuests();
            Assert.Equal("q_SERVE_CUSTOMERS", quests.ActiveQuests[0].currentQuestId);
        }

        [Fact]
        public void AResearchsViewShowsItsFigureGreyUntilOwnedAndAGachaPanelShowsItsMachinePlayingItsShopAnimation()
        {
            StartWithoutTutorial(out Host.Game game);
            var research = Object.FindObjectOfType<Zaltanix.IdleMarket.UI.Widgets.EpicResearch3DView>(true);
            research.SetResearch("CLIENTS_SPEED");
            research.RefreshVisuals();
            Transform tier = ((Animation[])Scenes.Get(Container.Resolve<EpicResearchCamera>(), "_tierContainers"))[1].transform;
            Assert.True(tier.gameObject.activeSelf);
            Assert.StartsWith("figure_clients_speed", tier.GetChild(0).name);
            Material[] materials = tier.GetChild(0).GetComponent<MeshRenderer>().materials;
            // A research the player does not own shows its figure with the grey materials.
            Assert.Equal(new[] { "toon_grey", "shadow_grey_1" }, System.Array.ConvertAll(materials, m => m.name));

            var panel = Object.FindObjectOfType<Zaltanix.IdleMarket.UI.Widgets.ShopGachaInfoView>(true);
            GachaShopCamera machine = Container.Resolve<GachaShopCamera>();
            panel.Show(Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>().GetGachaSpin("BASIC"), 0.2f, null);
            Transform place = (Transform)Scenes.Get(machine, "_machineContainer");
            Assert.Equal("gacha_machine(Clone)", place.GetChild(0).name);
            // The gacha panel places the basic machine and plays its "Shop" state.
            Assert.True(((Animator)Scenes.Get(machine, "_machineAnimator")).GetCurrentAnimatorStateInfo(0).IsName("Shop"));
            ((UnityEngine.UI.Button)Scenes.Get(panel, "_backgroundButton")).onClick.Invoke();
            game.Wait(0.5f);
            Assert.False(panel.gameObject.activeSelf);
            // The background button hides the panel, and 0.5 s later the machine has been removed.
            Assert.Equal(0, place.childCount);
        }

        [Fact]
        public void ThreeActiveQuestsComeFromThePlayersQuestsAndTheirProgressFromTheMarketsStatistics()
        {
            GameplaySystem gameplay = StartWithoutTutorial(out Host.Game game);
            var dynamicModel = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            var quests = QuestsWithoutTheLogins(dynamicModel);
            foreach (string template in new[] { "SERVE_CUSTOMERS", "REACH_MONEY", "BUILD_BAKERY", "COLLECT_TRUCKS" })
            {
                dynamicModel.SetQuest("q_" + template, new Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel { id = "q_" + template, template_id = template, progress = new float[1], visual_progress = new string[1] });
            }
            gameplay.MarketSystem.SetStatistic("CUSTOMERS_SERVED", 40);
            quests.RefreshActiveQuests();
            // Four quests compete for three slots, and the first three in order take them.
            Assert.Equal(new[] { "q_SERVE_CUSTOMERS", "q_REACH_MONEY", "q_BUILD_BAKERY" }, System.Array.ConvertAll(quests.ActiveQuests, q => q.currentQuestId));
            Assert.Equal(50, quests.ActiveQuests[0].objective);

            gameplay.MarketSystem.SetStatistic("CUSTOMERS_SERVED", 45);
            quests.RefreshActiveQuestsProgress();
            // Progress 0.5 matches (45 − 40) / (50 − 40): it counts from the statistic's value
            // when the quest took its slot.
            Assert.Equal(0.5, quests.ActiveQuests[0].progress, 3);
            Assert.False(quests.IsQuestCompleted(quests.FindQuest("q_SERVE_CUSTOMERS")));
            gameplay.MarketSystem.SetStatistic("CUSTOMERS_SERVED", 50);
            // At 50 the quest reads as completed without another refresh.
            Assert.True(quests.IsQuestCompleted(quests.FindQuest("q_SERVE_CUSTOMERS")));

            // A claim the server does not answer leaves the quest in its slot, to be claimed again.
            Container.Resolve<Zaltanix.Core.Game.Server.Engine.WebCallJsonEngineSettings>().url = "http://127.0.0.1:" + Boot.FreePort();
            bool failed = false;
            quests.Claim("q_SERVE_CUSTOMERS", null, call => failed = true);
            Assert.True(WaitFor(game, () => failed));
            Assert.Equal("q_SERVE_CUSTOMERS", quests.ActiveQuests[0].currentQuestId);
            // The failure callback runs, and the quest stays in its slot and remains unclaimed.
            Assert.False(quests.FindQuest("q_SERVE_CUSTOMERS").IsClaimed);
        }
    }
}
