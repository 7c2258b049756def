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
            AddSplashScreen(tasks, controllers);
            AddTemplateSplash(tasks, login);
        }

        /// <summary>
        /// The template's splash pieces after the login: the app launch is tracked and the chat
        /// takes the device's region.
        /// </summary>
        private static void AddTemplateSplash(GameObject tasks, Task login)
        {
            AddTask<TaskTrackAppLaunch>(tasks, true, login);
            AddTask<TaskInitRegionChat>(tasks, true, login);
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
