/*
 * Request that changes a clan's description and visuals. Each setter adds its own parameter, and
 * OnInject sets the command to Clan/UpdateClanVisuals, a command that carries the description as
 * well.
 */
#region Namespaces

using System.Collections.Generic;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.Clans.Warehouses;
using Newtonsoft.Json.Linq;

#endregion

namespace Zaltanix.Frameworks.Clans.Calls {
    public class CallUpdateClanDetails : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string Description {
            set { AddParameter("description", value); }
        }

        /// <summary>
        /// Takes the concrete Dictionary type, where CallCreateClan accepts any IDictionary; the
        /// whole map goes to AddParameter as a single parameter.
        /// </summary>
        public Dictionary<string, string> Visuals {
            set { AddParameter("visuals", value); }
        }

        [Inject]
        public void OnInject() {
            command = "Clan/UpdateClanVisuals";
        }

        public class Factory : Factory<CallUpdateClanDetails> {
        }
    }
}
