using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.json;
using Zenject;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// Logs the device's player in, or registers a new one. The answer gives the session, kept in
    /// the settings, the server's clock and the local player's model.
    /// </summary>
    public class CallUserController : ICallUserController
    {
        [Inject] private CallFactory _callFactory;
        [Inject] private CoreServerSettings _serverSettings;
        [Inject] private ServerTimeController _serverTimeController;
        [Inject] private IJsonSystem _jsonSystem;
        [Inject(Id = "localplayer")] private UserModel _player;
        [Inject] private IGameStaticModel _gameData;

        public void Login(Action ok, Action<int, int> fail, GeoIpResult geo)
        {
            CallUserLogin call = _callFactory.Create<CallUserLogin>();
            call.geo = geo;
            call.Call(
                reply => OnLogged(call.session, call.time, call.user, ok),
                reply => fail(reply.result, reply.errorCode));
        }

        public void Register(Action ok, Action<int, int> fail, GeoIpResult geo)
        {
            CallUserRegister call = _callFactory.Create<CallUserRegister>();
            call.geo = geo;
            call.Call(
                reply => OnLogged(call.session, call.time, call.user, ok),
                reply => fail(reply.result, reply.errorCode));
        }

        private void OnLogged(string session, int time, JObject user, Action ok)
        {
            _serverSettings.session = session;
            _serverTimeController.SetServerTimestamp(time);
            if (user != null)
            {
                _jsonSystem.PopulateObject(user.ToString(), _player);
                _player.LoadResources(user["resources"].ToObject<Dictionary<string, int>>());
            }
            _player.Init();
            // The splash and the analytics show the logged-in player's id as the local user id.
            _gameData.LocalUserId = _player.id_user;
            ok();
        }
    }
}
