/*
 * A clan with id and leader, filled from ClanDynamicModel through AssociateWith.
 */
namespace Zaltanix.Frameworks.Clans.Model {
    public interface IClan {
        string Id { get; set; }
        IClanMember Leader { get; }

        string GetVisualValue(string visualElement);
        void AssociateWith(ClanDynamicModel model);
    }
}
