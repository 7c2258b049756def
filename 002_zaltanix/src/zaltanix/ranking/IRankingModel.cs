namespace zaltanix.ranking
{
    /// <summary>
    /// A ranking's players, best first.
    /// </summary>
    public interface IRankingModel
    {
        int GetRankingCount();
        RankingItemModel GetRankingItem(int index);
    }
}
