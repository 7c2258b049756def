/*
 * Request to join a clan: ClanId becomes the clanId parameter and OnInject sets the command to
 * Clan/JoinClan. The container also injects the localplayer dynamic model and user model, which
 * this class only holds.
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
    public class CallJoinClan : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        [Inject(Id = "localplayer")]
        public UserModel player;

        public string ClanId {
            set { AddParameter("clanId", value); }
        }

        [Inject]
        public void OnInject() {
            command = "Clan/JoinClan";
        }

        public class Factory : Factory<CallJoinClan> {
        }
    }
}
