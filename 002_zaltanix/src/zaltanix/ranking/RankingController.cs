/*
 * Looks up rankings by id in _rankings, which subclasses fill, since nothing here adds to it.
 */
using System.Collections.Generic;

namespace zaltanix.ranking
{
    /// <summary>
    /// Keeps the rankings by id.
    /// </summary>
    public class RankingController<T> : IRankingController where T : IRankingModel
    {
        protected Dictionary<string, T> _rankings = new Dictionary<string, T>();

        public IRankingModel GetRanking(string rankingId)
        {
            T ranking;
            // A null id throws instead of returning null.
            return _rankings.TryGetValue(rankingId, out ranking) ? (IRankingModel)ranking : null;
        }
    }
}
