/*
 * Tests the client's calls to the game server. They cover login and session, what happens with no
 * server, the clock offset, how call success and failure reach the message bus and analytics,
 * where the static data comes from, and saves across restarts. Completed reads a kernel task's
 * state by the name of its GameObject, and NewCall builds calls through the container's
 * CallFactory. Tests that need their own server start one on a free port;
 * TheClockFollowsTheServersAndTicksEachSecondOfGameTime kills it in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;
using zaltanix;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.kernel;
using Zenject;

namespace Game.Tests
{
    public class ServerTests
    {
        private static DiContainer Container
        {
            get { return ProjectContext.Instance.Container; }
        }

        /// <summary>
        /// GameObject.Find returns null for a missing or inactive object, so an unknown task name
        /// throws rather than returning false.
        /// </summary>
        private static bool Completed(string task)
        {
            return GameObject.Find(task).GetComponent<zaltanix.taskmanager.Task>().completed;
        }

        private static T NewCall<T>() where T : CallBase
        {
            return Container.Resolve<CallFactory>().Create<T>();
        }

        [Fact]
        public void ANewPlayerLogsInKeepsItsSessionAndTheSplashChainGoesOn()
        {
            Host.Game game = Boot.Start();
            int logins = 0;
            // Subscribed before the wait, so the login made during the first two seconds is
            // counted, and counted once.
            Container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<LoginOkEvent>(e => logins++);
            game.Wait(2f);

            Assert.Equal(1, logins);
            // The session is 32 lower-case hexadecimal digits.
            Assert.Matches("^[0-9a-f]{32}$", Container.Resolve<CoreServerSettings>().session);
            Assert.Equal(Host.Scenes.MarketGame, UnityEngine.Object.FindObjectOfType<Kernel>().currentScene.sceneName);
        }

        [Fact]
        public void WithTheServerDownTheLoginErrorCarriesItsCodesAndTheChainWaits()
        {
            // Nothing listens on a fresh free port, so the login fails with a connection error.
            Host.Game game = Host.Game.Start(Boot.NewDataPath(), Boot.FreePort());
            LoginErrorEvent? error = null;
            Container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<LoginErrorEvent>(e => error = (LoginErrorEvent)e);
            game.Wait(2f);

            // error.Value throws if no LoginErrorEvent arrived during the wait.
            Assert.Equal(ErrorCodes.ResultCallError, error.Value.result);
            Assert.Equal(ErrorCodes.ConnectionError, error.Value.errorCode);
            // Neither the login task nor the data refresh after it completed, so the chain is
            // still waiting.
            Assert.False(Completed("TaskLoginOrRegister") || Completed("TaskRefreshGameData"));
        }

        [Fact]
        public void TheClockFollowsTheServersAndTicksEachSecondOfGameTime()
        {
            int port = Boot.FreePort();
            Process server = Boot.StartServer(port, 86400);
            try
            {
                Host.Game game = Host.Game.Start(Boot.NewDataPath(), port);
                game.Wait(2f);
                ServerTimeController clock = Container.Resolve<ServerTimeController>();
                int seconds = 0;
                // Subscribed after the two-second start, so only the ticks of the next three
                // seconds are counted.
                Container.Resolve<IMessageBus>().Subscribe<ServerTimeController.SecondElapsedEvent>(e => seconds++);
                DateTime start = clock.GetServerTime();
                // The server started with 86400 puts the client's clock about one day ahead of
                // UTC, within ten seconds.
                Assert.InRange((start - DateTime.UtcNow).TotalSeconds, 86390, 86410);

                game.Wait(3f);
                Assert.Equal(3, seconds);
                // Three seconds of game time move the server clock by 3.0, compared to one decimal
                // place.
                Assert.Equal(3.0, (clock.GetServerTime() - start).TotalSeconds, 1);
            }
            finally
            {
                // Killing the process in finally keeps the server from outliving a failing test.
                server.Kill();
            }
        }

        [Fact]
        public void ACallPostsWithTheSessionAndItsEventsBecomeAnalytics()
        {
            Host.Game game = Boot.Start();
            game.Wait(2f);
            // Cleared so only this test's analytics events are checked.
            GameAnalytics.SentEvents.Clear();
            CallServerErrorEvent serverError = null;
            CallClientErrorEvent clientError = null;
            IMessageBusGlobalSubscriber bus = Container.Resolve<IMessageBusGlobalSubscriber>();
            bus.SubscribeToGlobalBus<CallServerErrorEvent>(e => serverError = (CallServerErrorEvent)e);
            bus.SubscribeToGlobalBus<CallClientErrorEvent>(e => clientError = (CallClientErrorEvent)e);
            string ends = "";

            CallUpdateNick nick = NewCall<CallUpdateNick>();
            nick.nick = "Ann";
            // This call uses the real session and ends with "ok "; the next one, made after the
            // session is replaced, ends with "fail ".
            nick.Call(c => ends += "ok ", c => ends += "fail ");
            game.Wait(0.2f);
            Container.Resolve<CoreServerSettings>().session = "lost";
            CallUpdateNick lost = NewCall<CallUpdateNick>();
            lost.nick = "Bob";
            lost.Call(c => ends += "ok ", c => ends += "fail ");
            game.Wait(0.2f);

            Assert.Equal("ok fail ", ends);
            Assert.Equal(ErrorCodes.ResultOK, nick.result);
            Assert.Equal(ErrorCodes.ResultSessionNotFound, lost.errorCode);
            // The error event carries the very call object that failed.
            Assert.Same(lost, serverError.Call);
            Assert.Contains("design:Server:Calls:Success:USER_UPDATENICK", GameAnalytics.SentEvents);
            Assert.Contains("design:Server:Calls:Server Failure:USER_UPDATENICK:ResultSessionNotFound", GameAnalytics.SentEvents);
            Assert.Contains(GameAnalytics.SentEvents, e => e.StartsWith("error:Debug:Server call /User/UpdateNick failed with error ResultSessionNotFound"));

            // A server that answers nothing: the call fails on the client's side.
            HttpListener silent = new HttpListener();
            int port = Boot.FreePort();
            silent.Prefixes.Add("http://127.0.0.1:" + port + "/");
            silent.Start();
            // The listener accepts one request and closes its response with no body, so the client
            // gets an empty reply.
            silent.BeginGetContext(result => silent.EndGetContext(result).Response.Close(), null);
            // Pointing the engine's URL at the listener sends the next call there.
            Container.Resolve<WebCallJsonEngineSettings>().url = "http://127.0.0.1:" + port;
            NewCall<CallEcho>().Call(c => ends += "ok ", c => ends += "fail ");
            game.Wait(0.2f);
            silent.Stop();

            Assert.Equal("ok fail fail ", ends);
            Assert.Equal("/User/Echo", clientError.Call.command);
            // The empty reply reaches analytics under the client's own failure name.
            Assert.Contains("design:Server:Calls:Client Empty Reply:_USER_ECHO", GameAnalytics.SentEvents);
        }

        [Fact]
        public void TheStaticModelComesFromTheBundleAndThePlayerFromTheLogin()
        {
            Host.Game game = Boot.Start();
            game.Wait(2f);
            IGameStaticModel data = Container.Resolve<IGameStaticModel>();

            Assert.Equal(100, data.GetBuilding("MAIN_BUILDING").build_cost_1[0]);
            Assert.True(data.GetResource("gems").premium);
            // An unknown resource gives null rather than an exception.
            Assert.Null(data.GetResource("wood"));
            var market = Container.Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>();
            Assert.Equal("GeneratorController", market.GetGeneratorStaticModel("BAKERY").controller);
            Assert.Equal(100000, market.GetMarketEvolutionFor(1).price);
            Assert.Equal(60, market.GetBooster("BUS").min_delay);
            // The player's id is U followed by digits.
            Assert.Matches("^U[0-9]+$", Container.Resolve<UserModel>("localplayer").id_user);
        }

        [Fact]
        public void ASaveComesBackAtTheNextLoginOfTheSameDevice()
        {
            // Both starts use this path, so the second login is made from the same device.
            string device = Boot.NewDataPath();
            Host.Game game = Boot.Start(device);
            game.Wait(2f);
            string firstSession = Container.Resolve<CoreServerSettings>().session;
            CallSaveData save = NewCall<CallSaveData>();
            save.dataName = "market";
            save.body = "{\"money\":5}";
            save.dataTime = 100;
            save.Call();
            game.Wait(0.2f);

            game = Boot.Start(device);
            game.Wait(2f);
            CallLoadData load = NewCall<CallLoadData>();
            load.dataName = "market";
            load.Call();
            game.Wait(0.2f);

            // The second login got a new session, yet the load at 538 still returns what the first
            // session saved.
            Assert.NotEqual(firstSession, Container.Resolve<CoreServerSettings>().session);
            Assert.Equal("{\"money\":5}", load.body);
        }
    }
}
