using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Events;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;
using Host;

namespace Game.Tests
{
    public class RestartTests
    {
        [Fact]
        public void ASyncErrorRestartsTheKernelAndDropsTheGlobalSubscribers()
        {
            Host.Game game = Boot.Start();
            game.Wait(3f);
            IMessageBusGlobalSubscriber bus = ProjectContext.Instance.Container.Resolve<IMessageBusGlobalSubscriber>();
            int pings = 0;
            bus.SubscribeToGlobalBus<LoginOkEvent>(e => pings++);
            Task startKernel = GameObject.Find("TaskStartKernel").GetComponent<Task>();

            bus.Notify(new SyncErrorEvent());
            game.Wait(3f);
            bus.Notify(new LoginOkEvent());

            Assert.True(startKernel.completed);
            Assert.Equal(0, pings);
            Assert.True(Object.FindObjectOfType<Kernel>().bootCompleted);
        }

        [Fact]
        public void InactivityPastItsLimitRunsTheInactivityTasks()
        {
            Host.Game game = Boot.Start();
            // A player past the welcome tutorial (no inactivity check runs during a tutorial): the splash's tutorial has no machine.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => { foreach (var task in Object.FindObjectsOfType<zaltanix.tutorial.TaskInitTutorial>()) task.tutorial.fsm = null; };
            Scenes.kernelSettings.maxInactivityDuration = 5f;
            game.Wait(3f);
            RestartManager restartManager = Object.FindObjectOfType<RestartManager>();
            Task restart = GameObject.Find("TaskRestart").GetComponent<Task>();

            restartManager.isInactivityCheckDisabled = false;
            game.Wait(4f);
            Assert.False(restart.completed);
            game.Wait(2f);
            Assert.True(restart.completed);
            Assert.True(restartManager.isInactivityCheckDisabled);
        }
    }
}
