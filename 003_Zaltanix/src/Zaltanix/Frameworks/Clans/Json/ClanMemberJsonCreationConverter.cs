/*
 * Json.NET creation hook for IClanMember values. Create reads neither the target type nor the JSON
 * object and returns a new member from the injected factory, which is a ClanMember under the
 * installer's binding.
 */
#region Namespaces

using System;
using zaltanix.json;
using Zaltanix.Frameworks.Clans.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Json {
    public class ClanMemberJsonCreationConverter : JsonCreationConverter<IClanMember> {
        [Inject]
        private ClanMemberFactory _clanMemberFactory;

        public override IClanMember Create(Type objectType, JObject jObject) {
            var clanMember = _clanMemberFactory.Create();

            return clanMember;
        }
    }
}
