/*
 * Season reward model that exposes its template's thresholds, rank and gacha id, plus indexed
 * access to its resource and item lists.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonReward : ISeasonReward
    {
        public SeasonRewardStaticModel Template { get; private set; }

        public string Id
        {
            get => Template.id;
            set => Template.id = value;
        }
        public int Percentage => Template.percent;
        public int Position => Template.position;
        public int MinElo => Template.min_elo;
        public int MaxElo => Template.max_elo;
        public string Rank => Template.rank;
        public string GachaId => Template.gacha;

        /// <summary>
        /// Every property reads Template, so this must run first.
        /// </summary>
        public void AssociateWith(SeasonRewardStaticModel template)
        {
            Template = template;
        }

        /// <summary>
        /// Out-of-range indexes return "none" here, an empty string in GetItemName, and 0 in both
        /// amount getters; names and amounts pair by index.
        /// </summary>
        public string GetResourceName(int index)
        {
            return index < 0 || index >= Template.resources.Length ? "none" : Template.resources[index];
        }

        public int GetResourceAmount(int index)
        {
            return index < 0 || index >= Template.amounts.Length ? 0 : Template.amounts[index];
        }

        public string GetItemName(int index)
        {
            return index < 0 || index >= Template.items.Length ? string.Empty : Template.items[index];
        }

        public int GetItemAmount(int index)
        {
            return index < 0 || index >= Template.item_amounts.Length ? 0 : Template.item_amounts[index];
        }
    }
}
