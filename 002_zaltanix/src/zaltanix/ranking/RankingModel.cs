/*
 * Holds a ranking as a public list read straight through by index.
 */
using System.Collections.Generic;

namespace zaltanix.ranking
{
    public class RankingModel : IRankingModel
    {
        public List<RankingItemModel> ranking = new List<RankingItemModel>();

        public int GetRankingCount()
        {
            return ranking.Count;
        }

        public RankingItemModel GetRankingItem(int index)
        {
            // An index outside 0 to GetRankingCount() - 1 throws ArgumentOutOfRangeException.
            return ranking[index];
        }
    }
}
