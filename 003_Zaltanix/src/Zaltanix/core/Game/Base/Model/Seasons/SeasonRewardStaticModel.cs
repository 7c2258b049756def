/*
 * Template for one season reward: position and percentage, Elo range, rank, gacha id, and parallel
 * name and amount arrays for resources and items.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonRewardStaticModel
    {
        public string id;
        public int percent;
        public int position;
        public int min_elo;
        public int max_elo;
        public string[] resources;
        public int[] amounts;
        public string[] items;
        public int[] item_amounts;
        public string gacha;
        public string rank;
    }
}
