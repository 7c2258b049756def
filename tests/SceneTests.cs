/*
 * Tests scene changes made by kernel tasks, the four load types of SceneLoad.LoadScene and the
 * host's text commands. The first test keeps the splash as the scene by starting with no server,
 * gives the splash controller an exit task manager holding a TaskWait, then runs a chain with
 * TaskEnterScene and afterwards adds TaskUnloadScene to the same chain. The theory loads the
 * splash with each load type from a runner kept across loads and checks whether the start scene
 * stayed loaded beside it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;
using Host;

namespace Game.Tests
{
    public class SceneTests
    {
        [Fact]
        public void EnteringASceneByNameRunsTheExitTasksOfTheSceneLeftAndUnloadsIt()
        {
            // With no server the splash chain waits at the login, so the splash stays the scene.
            Host.Game game = Host.Game.Start(Boot.NewDataPath(), Boot.FreePort());
            game.Wait(2f);
            Kernel kernel = Object.FindObjectOfType<Kernel>();
            SceneController splash = GameObject.Find("SplashSceneController").GetComponent<SceneController>();
            // The exit tasks go on a child named ExitTasks, which the splash controller then
            // points at.
            splash.exitTasks = Scenes.Child(splash.gameObject, "ExitTasks").AddComponent<TaskManager>();
            TaskWait exit = Scenes.AddTask<TaskWait>(splash.exitTasks.gameObject, true);
            // Components added at run time are not injected by Zenject on their own, so the new
            // objects are injected before they run.
            ProjectContext.Instance.Container.InjectGameObject(splash.exitTasks.gameObject);

            GameObject chain = new GameObject("Chain");
            TaskManager manager = chain.AddComponent<TaskManager>();
            TaskEnterScene enter = Scenes.AddTask<TaskEnterScene>(chain, true);
            // sceneId is the splash's id from the kernel settings (see SplashId), while sceneName
            // names the market game.
            enter.sceneId = SplashId();
            enter.sceneName = Scenes.MarketGame;
            ProjectContext.Instance.Container.InjectGameObject(chain);
            manager.StartTasks();
            game.Wait(2f);

            // The wait task in the splash's exit tasks completed, so leaving the splash ran them.
            Assert.True(exit.completed);
            Assert.Equal(Scenes.MarketGame, kernel.currentScene.sceneName);
            Assert.True(SceneManager.GetSceneByName(Scenes.MarketGame).isLoaded);

            TaskUnloadScene unload = Scenes.AddTask<TaskUnloadScene>(chain, true, enter);
            unload.sceneName = Scenes.Splash;
            // The chain is injected again so the unload task added after the first run gets its
            // dependencies too.
            ProjectContext.Instance.Container.InjectGameObject(chain);
            manager.StartTasks();
            game.Wait(2f);
            Assert.True(unload.completed);
            // The unload task removed the splash while the market game stays current.
            Assert.False(SceneManager.GetSceneByName(Scenes.Splash).isLoaded);
        }

        [Theory]
        [InlineData(SceneModel.LOAD_TYPE.SYNC, false)]
        [InlineData(SceneModel.LOAD_TYPE.ADDITIVE_SYNC, true)]
        [InlineData(SceneModel.LOAD_TYPE.ASYNC, false)]
        [InlineData(SceneModel.LOAD_TYPE.ADDITIVE_ASYNC, true)]
        public void EachLoadTypeLoadsTheSceneSingleOrBesideTheOthers(SceneModel.LOAD_TYPE loadType, bool additive)
        {
            Host.Game game = Boot.Start();
            SceneModel model = new SceneModel { sceneName = Scenes.Splash, loadType = loadType };
            GameObject runner = new GameObject("Runner");
            // A single-mode load replaces the loaded scenes; keeping the runner across loads keeps
            // its coroutine alive to the end.
            Object.DontDestroyOnLoad(runner);
            runner.AddComponent<SceneController>().StartCoroutine(SceneLoad.LoadScene(model));
            game.Wait(0.5f);

            // Every load type reports full progress once done.
            Assert.Equal(1f, model.loadProgress);
            Assert.True(SceneManager.GetSceneByName(Scenes.Splash).isLoaded);
            // Single loads unload the start scene; additive ones leave it loaded next to the
            // splash.
            Assert.Equal(additive, SceneManager.GetSceneByName(Scenes.MarketStart).isLoaded);
        }

        /// <summary>
        /// Reads the splash's scene id from the kernel settings by its name.
        /// </summary>
        private static int SplashId()
        {
            return Scenes.kernelSettings.GetSceneByName(Scenes.Splash).id;
        }

        [Fact]
        public void TheHostWaitsShowsClicksAndQuits()
        {
            Host.Game game = Boot.Start();
            StringWriter output = new StringWriter();
            // Execute returns true to keep the host running and false only for quit.
            Assert.True(game.Execute("wait 2", output));
            Assert.True(game.Execute("show SplashSceneController", output));
            Assert.True(game.Execute("click Nothing", output));
            Assert.False(game.Execute("quit", output));
            Assert.Contains("SplashSceneController", output.ToString());
            // Clicking a missing object writes a message to the output but still returns true at
            // 354.
            Assert.Contains("no active object named Nothing", output.ToString());
        }
    }
}
