using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Sent without a session: registers a new player for the device. The answer gives the new session, the server's time and
    /// the player's model.
    /// </summary>
    public class CallUserRegister : CallBase
    {
        public string session;
        public int time;
        public JObject user;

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
        public void OnInject()
        {
            AddParameter("device", SystemInfo.deviceUniqueIdentifier);
            command = "/User/Register";
        }

        public class Factory : CallCreator<CallUserRegister>
        {
        }
    }
}
