/*
 * Closes the generic static model over this game's concrete in-app, resource, character, leveling,
 * item, building, configuration, gacha, bundle, arena and quest model types.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace Zaltanix.Game
{
	public class GameStaticModel: GameStaticModel<InAppStaticModel, InGameStaticModel, ResourceStaticModel, CharacterStaticModel, LevelingStaticModel, ItemStaticModel, BuildingStaticModel, InventoryStaticModel, ConfigurationStaticModel, GachaSpinStaticModel, BundleModel, ArenaStaticModel, QuestStaticModel, QuestGroupStaticModel>
	{
		
	}
}
