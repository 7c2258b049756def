/*
 * Tests three ways the kernel restarts or reacts to loss. A SyncErrorEvent restarts the kernel,
 * after which a handler subscribed before the error is no longer called and the kernel boots
 * again. A shortened inactivity limit runs TaskRestart only once it is passed, and switches the
 * check off. A session the server no longer knows yields a ResultSessionNotFound error event, and
 * reflection into the global bus shows that TaskRestartOnSessionLost's handler is subscribed to
 * it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Events;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;
using zaltanix;
using zaltanix.coreserver;
using zaltanix.coreserver.calls.user;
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
            // LoginOkEvent is notified at 224 after the restart, so zero pings at 227 shows this
            // subscriber was dropped.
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
            // The limit is set before the wait so the kernel reads five seconds.
            Scenes.kernelSettings.maxInactivityDuration = 5f;
            game.Wait(3f);
            RestartManager restartManager = Object.FindObjectOfType<RestartManager>();
            Task restart = GameObject.Find("TaskRestart").GetComponent<Task>();

            restartManager.isInactivityCheckDisabled = false;
            // Four seconds is under the five-second limit, so the restart has not run; two more
            // bring it to six, past the limit.
            game.Wait(4f);
            Assert.False(restart.completed);
            game.Wait(2f);
            Assert.True(restart.completed);
            // The check is switched off again once the inactivity tasks have run.
            Assert.True(restartManager.isInactivityCheckDisabled);
        }

        [Fact]
        public void ALostSessionReachesTheKernelsRestartOnSessionLostTask()
        {
            Host.Game game = Boot.StartMarket();
            DiContainer container = ProjectContext.Instance.Container;
            int lost = 0;
            container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallServerErrorEvent>(e => lost += ((CallServerErrorEvent)e).ErrorCode == ErrorCodes.ResultSessionNotFound ? 1 : 0);

            // A session the server does not know makes it answer ResultSessionNotFound.
            container.Resolve<CoreServerSettings>().session = "lost";
            container.Resolve<CallUpdateNick.Factory>().Create().Call();
            // The server answers in real time, so frames are run with short sleeps, up to 50
            // times, and the loop stops as soon as the error arrives.
            for (int i = 0; i < 50 && lost == 0; i++)
            {
                game.Wait(0.05f);
                System.Threading.Thread.Sleep(10);
            }

            // The task's handler only logs, which the release build's Debug silences: it is among the global bus's handlers that the error reached.
            Task task = GameObject.Find("TaskRestartOnSessionLost").GetComponent<Task>();
            // The global bus is a private static field, read by reflection; its handlers are a
            // private dictionary keyed by event type.
            object bus = typeof(MessageBusController).GetField("_globalBus", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var handlers = (Dictionary<System.Type, List<System.Action<IMessageBusEvent>>>)typeof(MessageBus).GetField("_handlers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bus);
            // The one call produced exactly one session-not-found error.
            Assert.Equal(1, lost);
            // A handler whose target is the task is a delegate bound to that task instance.
            Assert.Contains(handlers[typeof(CallServerErrorEvent)], handler => handler.Target == task);
        }
    }
}
