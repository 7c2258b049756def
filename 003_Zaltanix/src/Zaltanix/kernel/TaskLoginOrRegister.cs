/*
 * Logs the player in through the user call controller and reports the outcome on the message bus.
 * Success sends LoginOkEvent and completes the task. Failure sends LoginErrorEvent and leaves the
 * task unfinished, unless the server settings force both a user id and registration, in which case
 * it tries to register instead. Both calls pass the geo data currently held by the geo-IP call.
 */
using zaltanix.coreserver.controllers;
using zaltanix.taskmanager;
using UnityEngine;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using zaltanix.coreserver;
using zaltanix.json;
using Zaltanix.Core.Game.Events;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using Zenject;

using zaltanix.coreserver.calls;

namespace zaltanix.kernel
{
    public class TaskLoginOrRegister : Task
    {
        [Inject] private IGameStaticModel _gameData;
        [Inject] private ICallUserController _callUserController;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject(Id="localplayer")] private IGameDynamicModel _dynamicModel;
        [Inject] private GameSettings _gameSettings;
        [Inject] private Zenject.DiContainer _zenject;
        [Inject]
        private CoreServerSettings _serverSettings;
        [Inject]
        private ICallGeoIp _callGeoIp;
        protected override void DoStart()
        {
            // Runs Zenject injection on the local player's dynamic model before the login call.
            _zenject.Inject (_dynamicModel);     
            DoLogin ();
        }

        private void AfterGeoIp(GeoIpResult result)
        {
        }

        protected void DoRegister()
        {
            _callUserController.Register (
                () => {
                    _messageBus.Notify<LoginOkEvent>(new LoginOkEvent ());
                    Complete();
                },
                (int result, int errorCode) => {
                    LoginErrorEvent loginErrorEvent = new LoginErrorEvent (result,errorCode);
                    _messageBus.Notify<LoginErrorEvent>(loginErrorEvent);
                }
            ,_callGeoIp.geoData);
        }

        protected void DoLogin()
        {
            _callUserController.Login (
                () => {
                    _messageBus.Notify<LoginOkEvent>(new LoginOkEvent ());
                    Complete();
                },
                (int result, int errorCode) => {
                    // Example: with ForceUserId and ForceRegister both true, a failed login moves
                    // on to DoRegister. If either one is false, the error is reported instead.
                    if (_serverSettings.ForceUserId && _serverSettings.ForceRegister)
                    {
                        DoRegister();
                    }
                    else
                    {
                        LoginErrorEvent loginErrorEvent = new LoginErrorEvent (result,errorCode);
                        _messageBus.Notify<LoginErrorEvent>(loginErrorEvent);
                    }
                }
            ,_callGeoIp.geoData);
        }
    }
}
