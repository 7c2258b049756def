using UnityEngine;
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
            Task controllers = AddTask<TaskInitControllers>(tasks, true, gameData);
            AddVideoAdTasks(enterTasks, gameData);
            AddMenusAndTutorial(enterTasks, controllers);
            AddSplashScreen(tasks, controllers);
        }
    }
}
