/*
 * Lookup and update surface for the player's dynamic state. Each IEnumerable property exposes the
 * ids of one kind of model, and the Get methods fetch a single model by id. Buildings can also be
 * set or listed as an array, while free chests, player chests, items and quests can be removed.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace zaltanix.corebase
{
    /// <summary>
    /// The player's own game state.
    /// </summary>
    public interface IGameDynamicModel
    {
        IEnumerable<string> Buildings { get; }
        IEnumerable<string> Characters { get; }
        IEnumerable<string> FreeChests { get; }
        IEnumerable<string> IncrementalSales { get; }
        IEnumerable<string> Sales { get; }
        IEnumerable<string> Inventories { get; }
        IEnumerable<string> Items { get; }
        IEnumerable<string> PlayerChests { get; }
        IEnumerable<string> Players { get; }
        IEnumerable<string> Quests { get; }
        IEnumerable<string> QuestsGroups { get; }

        BuildingDynamicModel GetBuilding(string id);
        BuildingDynamicModel[] GetBuildingsArray();
        void SetBuilding(string id, BuildingDynamicModel building);
        CharacterDynamicModel GetCharacter(string id);
        /// <summary>
        /// Takes no id; which character counts as main is left to the implementation.
        /// </summary>
        CharacterDynamicModel GetMainCharacter();
        /// <summary>
        /// Free chests and player chests are separate collections, each with its own get and
        /// remove.
        /// </summary>
        ChestDynamicModel GetFreeChest(string id);
        void RemoveFreeChest(string id);
        ChestDynamicModel GetPlayerChest(string id);
        void RemovePlayerChest(string id);
        InBoxModel GetInbox();
        IncrementalSaleDynamicModel GetIncrementalSale(string id);
        Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel GetSale(string id);
        InventoryDynamicModel GetInventory(string id);
        /// <summary>
        /// Takes a template id, not an instance id, like GetProgressByTemplateId and
        /// GetProgressLevel below.
        /// </summary>
        InventoryDynamicModel GetInventoryByTemplateId(string templateId);
        ItemDynamicModel GetItem(string id);
        void RemoveItem(string id);
        PlayerDynamicModel GetPlayer(string id);
        ProgressDynamicModel GetProgressByTemplateId(string templateId);
        int GetProgressLevel(string templateId);
        QuestDynamicModel GetQuest(string id);
        void RemoveQuest(string id);
        QuestGroupDynamicModel GetQuestGroup(string id);
        StatisticsDynamicModel GetStatistic(string id);
    }
}
