/*
 * Builds the splash screen's canvas in code and joins it to the startup tasks. A SplashScreen gets
 * a CanvasGroup and every widget it references under a UI child, and the enter button's click
 * calls the splash's own handler. The user-info task and the refresh task are then chained after
 * the controllers, and both hold this same splash instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.taskmanager;
using Zaltanix.IdleMarket.Tasks;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The splash screen and the tasks after the controllers: the user info on the screen,
        /// then the screen's enter, which takes the kernel to "Market - Game".
        /// </summary>
        private static void AddSplashScreen(GameObject tasks, Task controllers)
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
            // The three labels are written through Set by field name instead of being assigned
            // like the fields above, so each string must match a field of SplashScreen.
            Set(splash, "_userIDLabel", Child(splash.UI, "UserIdLabel").AddComponent<TextMeshProUGUI>());
            Set(splash, "_versionLabel", Child(splash.UI, "VersionLabel").AddComponent<TextMeshProUGUI>());
            Set(splash, "_loadingLabel", Child(splash.UI, "LoadingLabel").AddComponent<TextMeshProUGUI>());

            TaskInitUserInfo userInfo = AddTask<TaskInitUserInfo>(tasks, true, controllers);
            Set(userInfo, "_splashScreen", splash);
            // This task is given userInfo where the first task was given controllers, so the
            // refresh is chained after the user info.
            TaskRefreshSplashScreen refresh = AddTask<TaskRefreshSplashScreen>(tasks, true, userInfo);
            refresh.splashScreen = splash;
            AddNewVersionPopup(refresh);
        }
    }
}
