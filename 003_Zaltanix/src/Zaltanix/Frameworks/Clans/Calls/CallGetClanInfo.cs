/*
 * Request for one clan's details. Setting ClanId adds the clanId parameter, and OnInject sets the
 * command to Clan/GetClanInfo once the container has injected a call created by the nested
 * Factory.
 */
#region Namespaces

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
    public class CallGetClanInfo : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string ClanId {
            set { AddParameter("clanId", value); }
        }

        /// <summary>
        /// Zenject runs this only for instances the container builds, so a call made with new skips
        /// this step.
        /// </summary>
        [Inject]
        public void OnInject() {
            command = "Clan/GetClanInfo";
        }

        public class Factory : Factory<CallGetClanInfo> {
        }
    }
}
