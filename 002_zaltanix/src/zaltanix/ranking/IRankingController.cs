namespace zaltanix.ranking
{
    public interface IRankingController
    {
        /// <summary>
        /// The ranking of that id, or null when it is not known.
        /// </summary>
        IRankingModel GetRanking(string rankingId);
    }
}
