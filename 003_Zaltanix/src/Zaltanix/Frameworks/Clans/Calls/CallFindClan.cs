/*
 * Request that searches clans by name. Setting FuzzyName adds the fuzzyName parameter, and
 * OnInject, run by the container when the nested Factory creates the call, sets the command to
 * Clan/FindClan.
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
    public class CallFindClan : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        public string FuzzyName {
            set { AddParameter("fuzzyName", value); }
        }

        /// <summary>
        /// Plain field, not a request parameter, because it does not go through AddParameter;
        /// nothing in this class writes it.
        /// </summary>
        public string[] clanIds;

        [Inject]
        public void OnInject() {
            command = "Clan/FindClan";
        }

        public class Factory : Factory<CallFindClan> {
        }
    }
}
