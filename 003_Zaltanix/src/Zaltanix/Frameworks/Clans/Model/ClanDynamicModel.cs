/*
 * Plain data shape for a clan as Json.NET reads it; the constructor gives both dictionaries an
 * empty starting value.
 */
#region Namespaces

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public class ClanDynamicModel {
        public string id;
        public string name;
        public string description;
        public string leaderId;

        /// <summary>
        /// Replace makes Json.NET build a new members dictionary instead of adding into the
        /// existing one, so populating an existing model drops old members; visuals keep the
        /// default handling and are merged.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, IClanMember> members;

        public Dictionary<string, string> visuals;
        public int score;
        public int maxMembers;
        public string countryCode;
        public int membersCount;


        public ClanDynamicModel() {
            members = new Dictionary<string, IClanMember>();
            visuals = new Dictionary<string, string>();
        }
    }
}
