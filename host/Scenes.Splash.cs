using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Popups;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.kernel;
using zaltanix.taskmanager;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The splash scene's enter tasks, in the order they depend on each other: the login, the
        /// game data the server names, then the controllers over the logged-in player.
        /// </summary>
        private static void AddSplashTasks(TaskManager enterTasks)
        {
            GameObject tasks = enterTasks.gameObject;
            Task login = AddTask<TaskLoginOrRegister>(tasks, true);
            Task gameData = AddTask<TaskRefreshGameData>(tasks, true, login);
            Task controllers = AddTask<zaltanix.kernel.TaskInitControllers>(tasks, true, gameData);
            AddVideoAdTasks(enterTasks, gameData);
            AddMenusAndTutorial(enterTasks, controllers);
            AddTemplateSplash(tasks, login, controllers);
        }

        /// <summary>
        /// The template's splash pieces: after the login, the app launch is tracked and the chat
        /// takes the device's region; after the controllers, the splash screen's refresh task
        /// enters the game. A login error shows on the screen, a refused client version opens
        /// the new-version popup.
        /// </summary>
        private static void AddTemplateSplash(GameObject tasks, Task login, Task controllers)
        {
            AddTask<TaskTrackAppLaunch>(tasks, true, login);
            AddTask<TaskInitRegionChat>(tasks, true, login);
            // Off the chain until the splash's enter step (SplashScreen -> EnterScene) joins it
            // there: here it only listens for login errors.
            SplashScreen splash = AddSplashScreenObjects();
            TaskRefreshSplashScreen refresh = Child(splash.gameObject, "TaskRefreshSplashScreen").AddComponent<TaskRefreshSplashScreen>();
            refresh.dependencies = new Task[] { controllers };
            refresh.splashScreen = splash;
            AddNewVersionPopup(refresh);
        }

        private static SplashScreen AddSplashScreenObjects()
        {
            GameObject canvas = new GameObject("SplashCanvas");
            SplashScreen splash = canvas.AddComponent<SplashScreen>();
            splash.canvasGroup = canvas.AddComponent<CanvasGroup>();
            splash.UI = Child(canvas, "UI");
            splash.logo = Child(splash.UI, "Logo").AddComponent<Image>();
            splash.progressBar = Child(splash.UI, "ProgressBar").AddComponent<Slider>();
            splash.enterButton = Child(splash.UI, "EnterButton").AddComponent<Button>();
            splash.enterButton.onClick.AddListener(splash.OnEnterButtonClick);
            splash.popupError = Child(splash.UI, "PopupError");
            splash.popupErrorText = Child(splash.popupError, "Text").AddComponent<TextMeshProUGUI>();
            splash.downloadingText = Child(splash.UI, "DownloadingText").AddComponent<TextMeshProUGUI>();
            Set(splash, "_userIDLabel", Child(splash.UI, "UserIdLabel").AddComponent<TextMeshProUGUI>());
            Set(splash, "_versionLabel", Child(splash.UI, "VersionLabel").AddComponent<TextMeshProUGUI>());
            Set(splash, "_loadingLabel", Child(splash.UI, "LoadingLabel").AddComponent<TextMeshProUGUI>());
            return splash;
        }

        /// <summary>
        /// The popup that ForceUpdate opens, hidden until then.
        /// </summary>
        private static void AddNewVersionPopup(TaskRefreshSplashScreen refresh)
        {
            GameObject popupObject = new GameObject("NewVersionPopup");
            NewVersionPopup popup = popupObject.AddComponent<NewVersionPopup>();
            popupObject.AddComponent<CanvasGroup>();
            Set(popup, "_background", Child(popupObject, "Background").AddComponent<CanvasGroup>());
            GameObject content = new GameObject("Content", typeof(RectTransform), typeof(CanvasGroup));
            content.transform.SetParent(popupObject.transform, false);
            Set(popup, "_content", content.GetComponent<CanvasGroup>());
            Set(popup, "_versionLabel", Child(popupObject, "VersionLabel").AddComponent<TextMeshProUGUI>());
            Set(popup, "_downloadButton", Child(popupObject, "DownloadButton").AddComponent<MarketButton>());
            popupObject.SetActive(false);
            Set(refresh, "_newVersionPopup", popup);
        }
    }
}
