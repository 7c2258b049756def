/*
 * Zenject factory type for IClanMember; the installer binds it to create ClanMember instances.
 */
#region Namespaces

using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public class ClanMemberFactory : Factory<IClanMember> {
    }
}
