namespace Zaltanix.Frameworks.Clans.Model {
    public interface IClanMember {
        string Id { get; set; }
        string nick { get; set; }
        int elo { get; set; }
        int level { get; set; }
    }
}
