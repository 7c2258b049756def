/*
 * A clan member, known only by its settable id.
 */
namespace Zaltanix.Frameworks.Clans.Model {
    public interface IClanMember {
        string Id { get; set; }
    }
}
