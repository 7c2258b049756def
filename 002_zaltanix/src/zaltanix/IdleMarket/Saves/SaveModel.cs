using System.Collections.Generic;
using Zaltanix.IdleMarket.Marketing;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Quests;

namespace Zaltanix.IdleMarket.Saves
{
	/// <summary>
	/// What is kept of a market between sessions: the MarketModel's own values and one record per
	/// zone. Queues, people and controllers are rebuilt at run time.
	/// </summary>
	public class SaveModel
	{
		public int timestamp;
		public int evolution;
		public int currentArena;
		public int marketType = 1;
		public double money;
		public int finishVideoPowerUpTimestamp;
		public bool videoPrizeToCollect;
		public int videosWatchedForAdCampaign;
		public int finishMarketingTimestamp;
		public MarketingStaticModel.MarketingType lastMarketingId;
		public int customersServed;
		public int shopsBuilded;
		public CurrentQuestModel[] activeQuests = new CurrentQuestModel[3];
		public Dictionary<string, GeneratorSaveModel> zones = new Dictionary<string, GeneratorSaveModel>();

		/// <summary>
		/// A new market: every zone of the static data at its initial level.
		/// </summary>
		public static SaveModel CreateInitialModel(MarketGameStaticModel staticModel)
		{
			var model = new SaveModel();
			foreach (var generator in staticModel.GetGenerators().Values)
			{
				model.zones[generator.id] = new GeneratorSaveModel
				{
					id = generator.id,
					templateId = generator.id,
					level = generator.initial_level
				};
				if (generator.is_shop && generator.initial_level > 0)
					model.shopsBuilded++;
			}
			return model;
		}
	}
}
