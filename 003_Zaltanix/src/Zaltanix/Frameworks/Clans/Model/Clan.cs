/*
 * Clan wraps a ClanDynamicModel and exposes it through the IClan properties, reading and writing
 * the model's fields directly. AssociateWith must run before any property is used, because Data is
 * null until then. The model is held by reference, so setters change the same object that any
 * other holder of the model sees.
 */
#region Namespaces

using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public class Clan : IClan, IModel {
        public ClanDynamicModel Data { get; private set; }

        public string Id {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string Name {
            get { return Data.name; }
            set { Data.name = value; }
        }

        public string Description {
            get { return Data.description; }
            set { Data.description = value; }
        }

        public string LeaderId { get { return Data.leaderId; } }

        /// <summary>
        /// Searches Members in order for the one whose Id equals LeaderId and returns null when no
        /// member matches, for example when members is empty.
        /// </summary>
        public IClanMember Leader {
            get {
                foreach (var member in Members) {
                    if (member.Id == LeaderId)
                        return member;
                }
                return null;
            }
        }

        public int Score {
            get { return Data.score; }
            set { Data.score = value; }
        }

        public int MaxMembers {
            get { return Data.maxMembers; }
            set { Data.maxMembers = value; }
        }

        public string CountryCode {
            get { return Data.countryCode; }
            set { Data.countryCode = value; }
        }

        /// <summary>
        /// Stored in the model rather than counted from Members, so it can differ from the number
        /// of entries there.
        /// </summary>
        public int MembersCount {
            get { return Data.membersCount; }
            set { Data.membersCount = value; }
        }

        public IEnumerable<IClanMember> Members { get { return Data.members.Values; } }

        public IEnumerable<string> VisualElements { get { return Data.visuals.Keys; } }

        /// <summary>
        /// Returns null for an unknown key, because TryGetValue leaves the out value at its
        /// default; a null key throws ArgumentNullException.
        /// </summary>
        public string GetVisualValue(string visualElement) {
            string value;
            Data.visuals.TryGetValue(visualElement, out value);
            return value;
        }

        public void AssociateWith(ClanDynamicModel model) {
            Data = model;
        }
    }
}
