/*
 * Clan member data filled from JSON; Id is mapped to the id key, and the other properties match by
 * their own names.
 */
#region Namespaces

using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public class ClanMember : IClanMember, IModel {
        [JsonProperty("id")]
        public string Id { get; set; }

        public string nick { get; set; }

        public int elo { get; set; }

        public int level { get; set; }
    }
}
