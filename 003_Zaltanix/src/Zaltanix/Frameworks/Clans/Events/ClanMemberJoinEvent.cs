/*
 * Immutable message-bus event that carries a clan id for a member join; a default instance has a
 * null ClanId.
 */
#region Namespaces

using Zaltanix.Frameworks.Clans.Model;
using Zaltanix.Messaging;

#endregion

namespace Zaltanix.Frameworks.Clans.Events {
    public struct ClanMemberJoinEvent : IMessageBusEvent {
        private string _clanId;

        public string ClanId { get { return _clanId; } }

        public ClanMemberJoinEvent(string clanId) {
            _clanId = clanId;
        }
    }
}
