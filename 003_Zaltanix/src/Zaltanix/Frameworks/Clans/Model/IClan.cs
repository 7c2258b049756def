#region Namespaces

using System.Collections.Generic;

#endregion

namespace Zaltanix.Frameworks.Clans.Model {
    public interface IClan {
        ClanDynamicModel Data { get; }
        string Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string LeaderId { get; }
        IClanMember Leader { get; }
        int Score { get; set; }
        int MaxMembers { get; set; }
        string CountryCode { get; set; }
        int MembersCount { get; set; }
        IEnumerable<IClanMember> Members { get; }
        IEnumerable<string> VisualElements { get; }

        string GetVisualValue(string visualElement);
        void AssociateWith(ClanDynamicModel model);
    }
}
