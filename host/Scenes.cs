using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.corebase;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;

namespace Host
{
    /// <summary>
    /// The game's scenes, built as the editor would have saved them: the objects, the values set
    /// in the inspector, the installers of each context and the task graphs.
    /// </summary>
    public static partial class Scenes
    {
        public const string First = "Market - Start";
        public const string Splash = "Market - Splash";
        public const string MarketGame = "Market - Game";

        public static TaskManagerSettings taskManagerSettings;
        public static KernelSettings kernelSettings;

        public static void Register(int serverPort)
        {
            taskManagerSettings = ScriptableObject.CreateInstance<TaskManagerSettings>();
            taskManagerSettings.checkCompletedTaskInterval = 0.1f;
            kernelSettings = ScriptableObject.CreateInstance<KernelSettings>();
            kernelSettings.initialSceneId = 0;
            kernelSettings.scenes = new[]
            {
                Scene(Splash, 0, "SplashSceneController"),
                Scene(MarketGame, 1, "GameSceneController"),
            };
            SceneManager.Register(First, BuildStart);
            SceneManager.Register(Splash, BuildSplash);
            SceneManager.Register(MarketGame, BuildMarketGame);
        }

        private static SceneModel Scene(string name, int id, string controller)
        {
            return new SceneModel { sceneName = name, id = id, sceneControllerName = controller, loadType = SceneModel.LOAD_TYPE.ADDITIVE_ASYNC };
        }

        /// <summary>
        /// "Market - Start": the project context with the kernel, its boot tasks and the restart
        /// manager, and the scene's own context.
        /// </summary>
        private static void BuildStart()
        {
            GameObject project = new GameObject("ProjectContext");

            Kernel kernel = Child(project, "Kernel").AddComponent<Kernel>();
            kernel.settings = kernelSettings;
            Task locale = AddTask<TaskInitLocale>(kernel.gameObject, true);
            AddTask<TaskEnterInitialScene>(kernel.gameObject, true, locale);

            RestartManager restartManager = Child(project, "RestartManager").AddComponent<RestartManager>();
            restartManager.restartTasks = Child(restartManager.gameObject, "RestartTasks").AddComponent<TaskManager>();
            Task stop = AddTask<TaskStopKernel>(restartManager.restartTasks.gameObject, true);
            AddTask<TaskStartKernel>(restartManager.restartTasks.gameObject, true, stop);
            restartManager.inactivityTasks = Child(restartManager.gameObject, "InactivityTasks").AddComponent<TaskManager>();
            AddTask<TaskRestart>(restartManager.inactivityTasks.gameObject, true);

            DIKernelInstaller kernelInstaller = project.AddComponent<DIKernelInstaller>();
            kernelInstaller.settings = kernelSettings;
            kernelInstaller.kernel = kernel;
            kernelInstaller.restartManager = restartManager;
            kernelInstaller.gameSettings = ScriptableObject.CreateInstance<GameSettings>();
            DITaskManagerInstaller taskManagerInstaller = project.AddComponent<DITaskManagerInstaller>();
            taskManagerInstaller.settings = taskManagerSettings;

            ProjectContext context = project.AddComponent<ProjectContext>();
            context.Installers = new List<MonoInstaller>
            {
                kernelInstaller,
                taskManagerInstaller,
                project.AddComponent<DIMessageBusInstaller>(),
                project.AddComponent<DIJsonInstaller>(),
            };
            AddFrameworks(project, context);

            new GameObject("SceneContext").AddComponent<SceneContext>();
        }

        /// <summary>
        /// The initial scene of KernelSettings: its controller runs the splash chain.
        /// </summary>
        private static void BuildSplash()
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            SceneController controller = new GameObject("SplashSceneController").AddComponent<SceneController>();
            controller.enterTasks = Child(controller.gameObject, "EnterTasks").AddComponent<TaskManager>();
        }

        /// <summary>
        /// "Market - Game", where the market is played.
        /// </summary>
        private static void BuildMarketGame()
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            SceneController controller = new GameObject("GameSceneController").AddComponent<SceneController>();
            controller.enterTasks = Child(controller.gameObject, "EnterTasks").AddComponent<TaskManager>();
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// A task on its own object under the manager, with the dependencies set in the inspector.
        /// </summary>
        public static T AddTask<T>(GameObject manager, bool isBoot, params Task[] dependencies) where T : Task
        {
            T task = Child(manager, typeof(T).Name).AddComponent<T>();
            task.isBoot = isBoot;
            task.dependencies = dependencies;
            return task;
        }
    }
}
