/*
 * Closes the generic dynamic model over this game's concrete player, character, item, building,
 * inventory, progress, quest, statistics, inbox, sale, incremental sale and friend model types,
 * and adds no members of its own.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.coreserver.friends;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace Zaltanix.Game
{
	public class GameDynamicModel : GameDynamicModel<PlayerDynamicModel, CharacterDynamicModel, ItemDynamicModel, BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel, QuestDynamicModel, QuestGroupDynamicModel, StatisticsDynamicModel, InBoxModel, SaleDynamicModel, IncrementalSaleDynamicModel, FriendModel, SuggestedFriendsModel>
	{

	}
}
