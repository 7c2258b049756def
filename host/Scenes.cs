/*
 * Registers the builders for the market's scenes and the kernel's scene list, then builds each
 * scene from code when it is loaded. Register must run first, because it stores the port and the
 * task manager and kernel settings in static fields that BuildStart reads and that AddTemplate
 * extends. BuildStart assembles the project context: the kernel, its boot tasks, the restart
 * manager, the server, analytics and the installer list the other partial files append to. The
 * splash and game builders each make a scene context and a controller whose enter tasks hold that
 * scene's chain. Child and AddTask are the helpers every builder uses to hang objects and tasks
 * under a parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.Analytics.Settings;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Installers;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.IdleMarket.Utils;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.engine;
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
        /// <summary>
        /// First names the same scene as Start.
        /// </summary>
        public const string First = Start;
        public const string MarketStart = "Market - Start";
        public const string Splash = "Market - Splash";
        public const string MarketGame = "Market - Game";

        /// <summary>
        /// Both are created by Register and read by BuildStart; AddTemplate later appends the
        /// template level to kernelSettings.scenes, so these must exist before any builder runs.
        /// </summary>
        public static TaskManagerSettings taskManagerSettings;
        public static KernelSettings kernelSettings;

        /// <summary>
        /// The port BuildStart puts into the web-call URL of the local server.
        /// </summary>
        public static int serverPort;

        public static void Register(int port)
        {
            serverPort = port;
            taskManagerSettings = ScriptableObject.CreateInstance<TaskManagerSettings>();
            taskManagerSettings.checkCompletedTaskInterval = 0.1f;
            kernelSettings = ScriptableObject.CreateInstance<KernelSettings>();
            kernelSettings.initialSceneId = 0;
            // Splash has id 0, which matches initialSceneId, so the kernel enters the splash
            // first; AddTemplate appends the template level as id 2.
            kernelSettings.scenes = new[]
            {
                Scene(Splash, 0, "SplashSceneController"),
                Scene(MarketGame, 1, "GameSceneController"),
            };
            RegisterFirstScene();
            SceneManager.Register(MarketStart, BuildStart);
            SceneManager.Register(Splash, BuildSplash);
            SceneManager.Register(MarketGame, BuildMarketGame);
        }

        private static SceneModel Scene(string name, int id, string controller)
        {
            // Every kernel scene loads additively and asynchronously; the controller name matches
            // the object each builder creates (for example "SplashSceneController" in
            // BuildSplash).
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
            // Entering the initial scene waits for the locale task; the session-lost task has no
            // dependencies and can start alongside them.
            AddTask<TaskEnterInitialScene>(kernel.gameObject, true, locale);
            AddTask<Zaltanix.IdleMarket.Tasks.TaskRestartOnSessionLost>(kernel.gameObject, true);

            RestartManager restartManager = Child(project, "RestartManager").AddComponent<RestartManager>();
            restartManager.restartTasks = Child(restartManager.gameObject, "RestartTasks").AddComponent<TaskManager>();
            // Restarting stops the kernel before starting it again, while inactivity runs a single
            // TaskRestart.
            Task stop = AddTask<TaskStopKernel>(restartManager.restartTasks.gameObject, true);
            AddTask<TaskStartKernel>(restartManager.restartTasks.gameObject, true, stop);
            restartManager.inactivityTasks = Child(restartManager.gameObject, "InactivityTasks").AddComponent<TaskManager>();
            AddTask<TaskRestart>(restartManager.inactivityTasks.gameObject, true);

            // The installer is given the same kernel, restart manager and settings objects built
            // above.
            DIKernelInstaller kernelInstaller = project.AddComponent<DIKernelInstaller>();
            kernelInstaller.settings = kernelSettings;
            kernelInstaller.kernel = kernel;
            kernelInstaller.restartManager = restartManager;
            kernelInstaller.gameSettings = ScriptableObject.CreateInstance<GameSettings>();
            DITaskManagerInstaller taskManagerInstaller = project.AddComponent<DITaskManagerInstaller>();
            taskManagerInstaller.settings = taskManagerSettings;

            GameObject server = Child(project, "CoreServer");
            server.AddComponent<WebCallJsonEngine>();
            DICoreServerInstaller serverInstaller = server.AddComponent<DICoreServerInstaller>();
            serverInstaller.settings = ScriptableObject.CreateInstance<CoreServerSettings>();
            serverInstaller.GeoIpEngine = server.AddComponent<CallGeoIp>();
            serverInstaller.BindUserModel = true;

            DIAnalyticsControllerInstaller analyticsInstaller = project.AddComponent<DIAnalyticsControllerInstaller>();
            analyticsInstaller.analyticsSettings = ScriptableObject.CreateInstance<AnalyticsSettings>();
            analyticsInstaller.appsFlyerSettings = ScriptableObject.CreateInstance<AppsFlyerSettings>();
            Child(project, "Analytics").AddComponent<InitializeAnalytics>();

            DebugSettings debugSettings = ScriptableObject.CreateInstance<DebugSettings>();
            debugSettings.WebCallEngineSettings = new WebCallJsonEngineSettings { url = "http://127.0.0.1:" + serverPort };
            debugSettings.AssertionSystem = new AssertionSystemSettings();

            ProjectContext context = project.AddComponent<ProjectContext>();
            context.ScriptableObjectInstallers = new List<ScriptableObjectInstaller> { debugSettings };
            // The list is replaced here, so AddModelInstallers, AddFrameworks and AddTemplate must
            // come after this assignment, or what they add would be lost.
            context.Installers = new List<MonoInstaller>
            {
                kernelInstaller,
                taskManagerInstaller,
                project.AddComponent<DIMessageBusInstaller>(),
                project.AddComponent<DIJsonInstaller>(),
                serverInstaller,
                project.AddComponent<DiAssertionSystemInstaller>(),
                analyticsInstaller,
            };
            AddModelInstallers(project, context.Installers);
            AddFrameworks(project, context);
            AddTemplate(project, context);

            // The start scene's own context, with no installers.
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
            // The enter tasks run login, then game data, then controllers.
            AddSplashTasks(controller.enterTasks);
        }

        /// <summary>
        /// "Market - Game", where the market is played.
        /// </summary>
        private static void BuildMarketGame()
        {
            SceneContext context = new GameObject("SceneContext").AddComponent<SceneContext>();
            SceneController controller = new GameObject("GameSceneController").AddComponent<SceneController>();
            controller.enterTasks = Child(controller.gameObject, "EnterTasks").AddComponent<TaskManager>();
            AddMarketGame(context, controller);
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // With worldPositionStays false, the child keeps its default local position, rotation
            // and scale under the parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// A task on its own object under the manager, with the dependencies set in the inspector.
        /// </summary>
        public static T AddTask<T>(GameObject manager, bool isBoot, params Task[] dependencies) where T : Task
        {
            // Each task sits on a child named after its type, so two tasks of the same type under
            // one manager share a name; with no dependencies given, the params array is empty.
            T task = Child(manager, typeof(T).Name).AddComponent<T>();
            task.isBoot = isBoot;
            task.dependencies = dependencies;
            return task;
        }
    }
}
