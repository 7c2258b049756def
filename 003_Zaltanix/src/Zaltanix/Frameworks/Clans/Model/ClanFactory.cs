/*
 * Zenject factory type for IClan; the installer binds it to create Clan instances.
 */
#region Namespaces

using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public class ClanFactory : Factory<IClan> {
    }
}
