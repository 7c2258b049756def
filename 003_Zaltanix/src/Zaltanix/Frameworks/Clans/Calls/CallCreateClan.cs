/*
 * Builds the server request that creates a clan. The write-only properties push clanId, name,
 * description and visuals into the request through AddParameter, and OnInject sets the command to
 * Clan/CreateClan. Instances come from the nested Factory, which DiClanSystemInstaller binds, so
 * the container fills the localplayer fields and runs OnInject before the caller sets any
 * property.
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

#endregion

namespace Zaltanix.Frameworks.Clans.Calls {
    public class CallCreateClan : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [Inject(Id = "localplayer")]
        public UserModel player;

        public string ClanId {
            set { AddParameter("clanId", value); }
        }

        public string ClanName {
            set { AddParameter("name", value); }
        }

        public string ClanDescription {
            set { AddParameter("description", value); }
        }

        public IDictionary<string, string> ClanVisuals {
            set { AddParameter("visuals", value); }
        }

        [Inject]
        public void OnInject() {
            command = "Clan/CreateClan";
        }

        public class Factory : Factory<CallCreateClan> {
        }
    }
}
