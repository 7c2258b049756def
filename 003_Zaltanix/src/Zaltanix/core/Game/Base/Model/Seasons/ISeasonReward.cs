namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public interface ISeasonReward
    {
        string Id { get; set; }
        int Percentage { get; }
        int Position { get; }
        int MinElo { get; }
        int MaxElo { get; }
        string Rank { get; }
        string GachaId { get; }

        void AssociateWith(SeasonRewardStaticModel template);
        string GetResourceName(int index);
        int GetResourceAmount(int index);
        string GetItemName(int index);
        int GetItemAmount(int index);
    }
}
