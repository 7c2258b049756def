#region Namespaces

using BestHTTP.WebSocket;
using Zaltanix.Core.Game.Common.Models;
using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    /// <summary>
    /// Bound in DiClanSystemInstaller, where it creates ClanMember instances for IClanMember.
    /// </summary>
    public class ClanMemberFactory : Factory<IClanMember> {
    }
}
