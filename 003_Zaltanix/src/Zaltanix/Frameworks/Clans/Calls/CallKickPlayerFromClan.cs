/*
 * Request to remove a member from a clan. ClanId and MemberId are added as the clanId and memberId
 * parameters, and OnInject sets the command to Clan/KickPlayer after the container injects a call
 * made by the nested Factory.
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
    public class CallKickPlayerFromClan : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string ClanId {
            set { AddParameter("clanId", value); }
        }

        public string MemberId {
            set { AddParameter("memberId", value); }
        }

        /// <summary>
        /// Zenject calls this after field injection, so the command is already set when the caller
        /// reaches the property setters.
        /// </summary>
        [Inject]
        public void OnInject() {
            command = "Clan/KickPlayer";
        }

        public class Factory : Factory<CallKickPlayerFromClan> {
        }
    }
}
