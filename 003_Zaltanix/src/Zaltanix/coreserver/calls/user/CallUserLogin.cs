using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Sent without a session: logs in the player of the local user id; with no id kept, the server
    /// registers a new one. The answer gives the new session, the server's time and the player's
    /// model.
    /// </summary>
    public class CallUserLogin : CallBase
    {
        public string session;
        public int time;
        public JObject user;

        [Inject(Id = "localplayer")]
        public zaltanix.corebase.IGameDynamicModel dynamicData;

        [JsonIgnore]
        public GeoIpResult geo
        {
            set
            {
                if (value != null)
                {
                    AddParameter("geo", new Dictionary<string, string> { { "country_code", value.countryCode } });
                }
            }
        }

        [Inject]
        public void OnInject(zaltanix.corebase.IGameStaticModel gameData, zaltanix.corebase.GameSettings gameSettings)
        {
            AddParameter("device", SystemInfo.deviceUniqueIdentifier);
            AddParameter("version", gameSettings.APP_VERSION.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(gameData.LocalUserId))
            {
                AddParameter("id_user", gameData.LocalUserId);
            }
            command = "/User/Login";
        }

        public class Factory : CallCreator<CallUserLogin>
        {
        }
    }
}
