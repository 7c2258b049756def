/*
 * Holds the state of the active quest; currentQuestId is NO_QUEST when none is set, and
 * VisualObjective gives the distance from startCounter to objective.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using Zenject;

namespace Zaltanix.IdleMarket.Quests
{
	public class CurrentQuestModel
	{
		public const string NO_QUEST = "-1";

		public string currentQuestId = NO_QUEST;
		public Zaltanix.Core.Game.Base.Model.Quests.Quest.EContext context;
		public double progress;
		public double VisualObjective
		{
			get
			{
				double vObjective = objective - startCounter;
				// The result is never below 1: objective 10 with startCounter 10 gives 0, which is
				// returned as 1.
				if (vObjective < 1)
				{
					return 1;
				}
				else
				{
					return vObjective;
				}
			}
		}
		public string visualProgress = "";
		public string statistic;
		public double startCounter;
		public double objective;
		public double moneyPrize;
	}
}
