using HutongGames.PlayMaker;
using Prime31;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DoozyUI;
using zaltanix.input;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.tutorial;
using zaltanix.tutorial.actions;
using zaltanix.ui;
using UnityEngine.SocialPlatforms;
using zaltanix.game.Achievements;
using zaltanix.inapp;
using zaltanix.video;
using Zaltanix.Assets.Game.Scripts.Installers;
using Zaltanix.Frameworks.Clans.Installers;
using Zaltanix.Frameworks.CombatLog.Installers;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Game;
using Zaltanix.Game.Installers;
using Zenject;

namespace Host
{
    /// <summary>
    /// 003's frameworks as "Market - Start" holds them: their installers in the project context
    /// and the objects that those installers hand over from the inspector.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The products of the game's Google Play listing.
        /// </summary>
        public static readonly string[] StoreSkus = { "com.market.gems.pack1" };

        public static InAppSettings inAppSettings;

        private static void AddFrameworks(GameObject project, ProjectContext context)
        {
            // A new run of the app: the device's SDKs start with nothing.
            Social.Active = new Local();
            IronSource.Reset();
            GooglePlayStore.Reset();
            GooglePlayStore.AddProduct(StoreSkus[0], "Pack of gems", 990000, "USD");

            context.Installers.Add(project.AddComponent<DiAchievementSystemInstallerExample>());
            AddPurchases(project, context);
            AddVideoAds(project, context);
            context.Installers.Add(project.AddComponent<DIStatisticsSystemInstaller>());
            context.Installers.Add(project.AddComponent<DIQuestsSystemInstaller>());
            context.Installers.Add(project.AddComponent<DIRankingInstaller>());
            context.Installers.Add(project.AddComponent<DISeasonsInstaller>());
            context.Installers.Add(project.AddComponent<DISalesInstaller>());
            context.Installers.Add(project.AddComponent<DIInboxSystemInstaller>());
            context.Installers.Add(project.AddComponent<DiClanSystemInstaller>());
            context.Installers.Add(project.AddComponent<DiCombatLogInstaller>());
            AddUI(project, context);
        }

        /// <summary>
        /// Rewarded videos: DIVideoAdInstaller with the IronSource settings and the video system,
        /// whose provider is IronSource.
        /// </summary>
        private static void AddVideoAds(GameObject project, ProjectContext context)
        {
            DIVideoAdInstaller installer = project.AddComponent<DIVideoAdInstaller>();
            installer.IronSourceSettings = ScriptableObject.CreateInstance<IronSourceSettings>();
            installer.videoAdSystem = Child(project, "VideoAdSystem").AddComponent<VideoAdSystem>();
            installer.videoAdSystem.adProviders = new VideoAdProvider[] { installer.videoAdSystem.gameObject.AddComponent<IronSourceVideoProvider>() };
            context.Installers.Add(installer);
        }

        /// <summary>
        /// Real-money and in-game purchases: DIInAppInstaller with its settings, the in-app system
        /// and the platform's store.
        /// </summary>
        private static void AddPurchases(GameObject project, ProjectContext context)
        {
            inAppSettings = ScriptableObject.CreateInstance<InAppSettings>();
            inAppSettings.initialRetryDelay = 1f;
            inAppSettings.maxPurchaseTries = 2;
            inAppSettings.skus = StoreSkus;
            DIInAppInstaller installer = project.AddComponent<DIInAppInstaller>();
            installer.settings = inAppSettings;
            installer.inAppSystem = Child(project, "InAppSystem").AddComponent<InAppSystem>();
            installer.unityInAppSystem = Child(project, "NativeInAppSystem").AddComponent<NativeInAppSystemUnity>();
            context.Installers.Add(installer);
        }
    
        public const string MenusScene = "UI - Menus";
        public const string TutorialId = "welcome";

        /// <summary>
        /// The UI that lasts from scene to scene: DIUIInstaller with the menus' settings and the
        /// menu controller, DISceneUIInstaller with the menu provider and its container and the
        /// popups' backdrop, and the input module that the tutorials filter (bound by a
        /// ZenjectBinding, as the scene would bind it).
        /// </summary>
        private static void AddUI(GameObject project, ProjectContext context)
        {
            UISettings settings = ScriptableObject.CreateInstance<UISettings>();
            settings.isLastMainMenuStackEnabled = true;
            settings.menus = new[]
            {
                new MenuModel { menuName = "MainMenu", sceneName = MenusScene },
                new MenuModel { menuName = "ConfirmPopup", sceneName = MenusScene },
                new MenuModel { menuName = "RewardPopup", sceneName = MenusScene },
            };
            GameObject ui = Child(project, "UI");
            DIUIInstaller uiInstaller = project.AddComponent<DIUIInstaller>();
            uiInstaller.settings = settings;
            uiInstaller.menuController = Child(ui, "MenuController").AddComponent<MenuController>();

            DISceneUIInstaller sceneUIInstaller = project.AddComponent<DISceneUIInstaller>();
            sceneUIInstaller.menuProvider = Child(ui, "MenuProvider").AddComponent<MenuProvider>();
            GameObject container = new GameObject("UIContainer", typeof(RectTransform));
            container.transform.SetParent(ui.transform, false);
            sceneUIInstaller.menuProvider.uiContainer = container.transform;

            GameObject background = Menu(container, "PopupBackground", 0);
            sceneUIInstaller.popupBackground = background.AddComponent<PopupBackground>();
            background.GetComponent<UIElement>().disableWhenHidden = true;
            background.AddComponent<Button>().onClick.AddListener(sceneUIInstaller.popupBackground.OnButtonClick);
            sceneUIInstaller.popupBackground.GetComponent<UIElement>().OnOutAnimationsStart.AddListener(sceneUIInstaller.popupBackground.OnPopupBackgroundOutAnimationStart);

            GameObject eventSystem = Child(ui, "EventSystem");
            ZenjectBinding binding = eventSystem.AddComponent<ZenjectBinding>();
            Set(binding, "_components", new Component[] { eventSystem.AddComponent<FilteredInputModule>() });
            eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();

            context.Installers.Add(uiInstaller);
            context.Installers.Add(sceneUIInstaller);
            SceneManager.Register(MenusScene, BuildMenus);
        }

        /// <summary>
        /// The menu scene of UISettings: its menus beside the scene's DoozyUI manager, under one
        /// canvas; the menu provider moves them into the UI container.
        /// </summary>
        private static void BuildMenus()
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            GameObject canvas = new GameObject("MenusCanvas", typeof(RectTransform));

            GameObject main = Menu(canvas, "MainMenu", 0);
            zaltanix.game.ui.MainMenu mainMenu = main.AddComponent<zaltanix.game.ui.MainMenu>();
            GameObject videoButton = new GameObject("VideoAdsButton", typeof(RectTransform));
            videoButton.transform.SetParent(main.transform, false);
            videoButton.AddComponent<Button>().onClick.AddListener(mainMenu.OnVideoAdsButtonClick);
            Label(videoButton, "UI_VIDEO_ADS_BUTTON");

            Popup(canvas, "ConfirmPopup", 20);
            Popup(canvas, "RewardPopup", 30);

            GameObject manager = new GameObject("UIManager", typeof(RectTransform));
            manager.transform.SetParent(canvas.transform, false);
            manager.AddComponent<UIManager>();
        }

        /// <summary>
        /// A DoozyUI element with its canvas that starts hidden; hidden menus stay active so that
        /// the menu provider can find them by name.
        /// </summary>
        private static GameObject Menu(GameObject parent, string name, int sortingOrder)
        {
            GameObject menu = new GameObject(name, typeof(RectTransform));
            menu.transform.SetParent(parent.transform, false);
            UIElement element = menu.AddComponent<UIElement>();
            element.elementName = name;
            element.startHidden = true;
            element.disableWhenHidden = false;
            menu.AddComponent<Canvas>().sortingOrder = sortingOrder;
            return menu;
        }

        private static void Popup(GameObject parent, string name, int sortingOrder)
        {
            GameObject menu = Menu(parent, name, sortingOrder);
            PopupMenu popup = menu.AddComponent<PopupMenu>();
            UIElement element = menu.GetComponent<UIElement>();
            element.OnInAnimationsStart.AddListener(popup.OnPopupInAnimationStart);
            element.OnOutAnimationsStart.AddListener(popup.OnPopupOutAnimationStart);
            Label(menu, "UI_CONFIRM");
        }

        private static void Label(GameObject parent, string key)
        {
            GameObject label = new GameObject("Label", typeof(RectTransform));
            label.transform.SetParent(parent.transform, false);
            label.AddComponent<TextMeshProUGUI>();
            TextLocalize localize = label.AddComponent<TextLocalize>();
            localize.key = key;
            localize.sheet = "UI";
        }

        /// <summary>
        /// The splash's UI and tutorial after the controllers: the main menu shown, hidden again
        /// when the scene is left, and the welcome tutorial.
        /// </summary>
        private static void AddMenusAndTutorial(TaskManager enterTasks, Task controllers)
        {
            TaskShowMenus show = AddTask<TaskShowMenus>(enterTasks.gameObject, false, controllers);
            show.menuNames = new[] { "MainMenu" };
            SceneController scene = enterTasks.GetComponentInParent<SceneController>();
            scene.exitTasks = Child(scene.gameObject, "ExitTasks").AddComponent<TaskManager>();
            TaskHideMenus hide = AddTask<TaskHideMenus>(scene.exitTasks.gameObject, true);
            hide.menuNames = new[] { "MainMenu" };
            TaskHideUIElements hideElements = AddTask<TaskHideUIElements>(scene.exitTasks.gameObject, true);
            hideElements.elementNames = new[] { "PopupBackground" };

            TaskInitTutorial init = AddTask<TaskInitTutorial>(enterTasks.gameObject, false, controllers);
            init.tutorial = AddTutorial();
            DITutorialControllersInstaller installer = init.gameObject.AddComponent<DITutorialControllersInstaller>();
            installer.tutorials = new[] { init.tutorial };
            foreach (GameObject root in enterTasks.gameObject.scene.GetRootGameObjects())
                if (root.GetComponent<SceneContext>() != null) root.GetComponent<SceneContext>().Installers.Add(installer);
        }

        /// <summary>
        /// The welcome tutorial: it marks step 1, waits for a tap on its button with the input
        /// filtered to it, marks step 2 and the end, and finishes. Its steps can be resumed.
        /// </summary>
        private static TutorialController AddTutorial()
        {
            GameObject tutorial = new GameObject("WelcomeTutorial");
            TutorialController controller = tutorial.AddComponent<TutorialController>();
            controller.tutorialId = TutorialId;
            controller.fsm = tutorial.AddComponent<PlayMakerFSM>();
            controller.fsm.enabled = false;
            Fsm fsm = controller.fsm.Fsm;
            fsm.AddState("Idle");
            fsm.AddState("Begin").AddTransition(FsmEvent.FinishedName, "Resume1");
            fsm.AddState("Resume1", new ResumableTutorialStep { tutorialStep = 1 }).AddTransition(FsmEvent.FinishedName, "Step1");
            fsm.AddState("Step1", new TrackTutorialStep { tutorialStep = 1 }, new SetTutorialProgress { progressLevel = 1 },
                new FilterInput { clickableObject = "TutorialButton", clickableWithoutCallbackObjects = new FsmString[0] }).AddTransition("OnTouchHandled", "Resume2");
            fsm.AddState("Resume2", new ResumableTutorialStep { tutorialStep = 2 }).AddTransition(FsmEvent.FinishedName, "Step2");
            fsm.AddState("Step2", new UnfilterInput(), new TrackTutorialStep { tutorialStep = 2 },
                new SetTutorialProgress { progressLevel = TutorialController.COMPLETED_PROGRESS_LEVEL }).AddTransition(FsmEvent.FinishedName, "End");
            fsm.AddState("End", new FinishTutorialOLD());

            GameObject button = Child(tutorial, "TutorialButton");
            button.AddComponent<Button>().onClick.AddListener(() => controller.fsm.SendEvent("OnTouchHandled"));
            GameObject hint = Child(tutorial, "Hint");
            hint.AddComponent<TextMeshPro>();
            hint.AddComponent<TextLocalizeWorldLabel>().key = "UI_TUTORIAL_TAP";
            return controller;
        }

        /// <summary>
        /// Rewarded videos once the game data names the daily cap and the providers' order: the
        /// video system set up, then a first video preloaded.
        /// </summary>
        private static void AddVideoAdTasks(TaskManager enterTasks, Task gameData)
        {
            Task init = AddTask<TaskInitVideoAds>(enterTasks.gameObject, true, gameData);
            AddTask<TaskPreloadVideoAd>(enterTasks.gameObject, false, init);
        }
    }
}
