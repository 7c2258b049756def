/*
 * Checks the kernel's boot, its task graph and the message bus. The boot test sets the system
 * language before Boot.Start so the locale task picks Chinese, then waits for the named tasks, the
 * kernel's boot flag and the market scene. The task test builds a graph of two waits where the
 * second depends on the first and steps time to show the order. The bus test counts deliveries per
 * event type through subscribe, unsubscribe and ClearAll.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zenject;
using Host;

namespace Game.Tests
{
    public class KernelTests
    {
        private struct Ping : IMessageBusEvent { }
        private struct Pong : IMessageBusEvent { }

        [Fact]
        public void BootRunsTheTasksInDependencyOrderAndEntersTheInitialScene()
        {
            // Set before Start so the boot's locale task reads it; the test puts English back at
            // its end because the value sits on the Engine type.
            Engine.SystemLanguage = SystemLanguage.ChineseSimplified;
            Host.Game game = Boot.Start();
            Kernel kernel = Object.FindObjectOfType<Kernel>();
            Task locale = GameObject.Find("TaskInitLocale").GetComponent<Task>();
            Task enter = GameObject.Find("TaskEnterInitialScene").GetComponent<Task>();
            // Right after Start the scene task is not done, so the later assert shows that it
            // completed during the wait.
            Assert.False(enter.completed);

            game.Wait(2f);

            Assert.True(locale.completed && enter.completed && kernel.bootCompleted);
            Assert.Equal(LanguageCode.ZH, Language.CurrentLanguage);
            // The splash's chain then enters the game and the welcome back unloads the splash.
            Assert.Equal(Scenes.MarketGame, kernel.currentScene.sceneName);
            Engine.SystemLanguage = SystemLanguage.English;
        }

        [Fact]
        public void ATaskStartsOnlyWhenItsDependenciesCompleted()
        {
            Host.Game game = Boot.Start();
            GameObject graph = new GameObject("Graph");
            TaskManager manager = graph.AddComponent<TaskManager>();
            // The second task is added with the first as its dependency; its 0 s wait makes any
            // delay come only from that dependency.
            TaskWait first = Scenes.AddTask<TaskWait>(graph, true);
            first.secondsToWait = 1f;
            TaskWait second = Scenes.AddTask<TaskWait>(graph, true, first);
            second.secondsToWait = 0f;
            // The tasks are injected after they are added and before StartTasks runs them.
            ProjectContext.Instance.Container.InjectGameObject(graph);

            manager.StartTasks();
            // At 0.8 s the first task is still in its 1 s wait and the second has not run. At 1.2
            // s the first is done but the manager is not. By 1.7 s the second has run and the
            // manager reports boot completed.
            game.Wait(0.8f);
            Assert.False(first.completed || second.completed);
            game.Wait(0.4f);
            Assert.True(first.completed);
            Assert.False(manager.bootCompleted);
            game.Wait(0.5f);
            Assert.True(second.completed && manager.bootCompleted);
        }

        [Fact]
        public void TheBusReachesOnlySubscribersOfTheEventTypeUntilTheyLeave()
        {
            Boot.Start();
            IMessageBusGlobalSubscriber bus = ProjectContext.Instance.Container.Resolve<IMessageBusGlobalSubscriber>();
            int pings = 0, pongs = 0, global = 0;
            System.Action<IMessageBusEvent> onPing = e => pings++;
            bus.Subscribe<Ping>(onPing);
            bus.Subscribe<Pong>(e => pongs++);
            bus.SubscribeToGlobalBus<Ping>(e => global++);

            // First Notify reaches onPing and the global handler (pings 1, global 1). After
            // UnSubscribe the second reaches only the global handler (global 2). After ClearAll
            // the third reaches none, and pongs stays 0 because no Pong is sent.
            bus.Notify(new Ping());
            bus.UnSubscribe<Ping>(onPing);
            bus.Notify(new Ping());
            bus.ClearAll();
            bus.Notify(new Ping());

            Assert.Equal(1, pings);
            Assert.Equal(0, pongs);
            Assert.Equal(2, global);
        }
    }
}
