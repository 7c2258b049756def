namespace zaltanix.ranking
{
    /// <summary>
    /// One player of a ranking and the score it is ordered by.
    /// </summary>
    public class RankingItemModel
    {
        public string id_user;
        public int ranking_score;
    }
}
