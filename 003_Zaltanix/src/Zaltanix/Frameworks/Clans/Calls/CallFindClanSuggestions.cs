/*
 * Request for clan suggestions that sends no parameters of its own; OnInject, run when the nested
 * Factory builds the call, sets the command to Clan/FindSuggestions.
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
    public class CallFindClanSuggestions : CallSessionBinded {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        /// <summary>
        /// Not sent to the server, and nothing in this class fills it.
        /// </summary>
        public string[] clanIds;

        [Inject]
        public void OnInject() {
            command = "Clan/FindSuggestions";
        }

        public class Factory : Factory<CallFindClanSuggestions> {
        }
    }
}
