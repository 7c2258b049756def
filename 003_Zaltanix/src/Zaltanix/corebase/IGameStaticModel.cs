/*
 * Read access to the game's static data by id, plus a local user id that can also be set.
 * GetConfiguration and GetLeveling return the single configuration and the whole leveling map, and
 * GetResourcesArray returns every resource at once.
 */
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.corebase
{
    /// <summary>
    /// The game's static data, as the server and the shipped bundle give it.
    /// </summary>
    public interface IGameStaticModel
    {
        string LocalUserId { get; set; }

        /// <summary>
        /// Id lists exist only for arenas, buildings, bundles, in-apps, in-games and resources.
        /// </summary>
        IEnumerable<string> Arenas { get; }
        IEnumerable<string> Buildings { get; }
        IEnumerable<string> Bundles { get; }
        IEnumerable<string> InApps { get; }
        IEnumerable<string> InGames { get; }
        IEnumerable<string> Resources { get; }

        ArenaStaticModel GetArena(string id);
        BuildingStaticModel GetBuilding(string id);
        BundleModel GetBundleModel(string id);
        CharacterStaticModel GetCharacter(string id);
        ChestStaticModel GetChest(string id);
        ConfigurationStaticModel GetConfiguration();
        GachaSpinStaticModel GetGachaSpin(string id);
        InAppStaticModel GetInApp(string id);
        InGameStaticModel GetInGame(string id);
        InventoryStaticModel GetInventory(string id);
        ItemStaticModel GetItem(string id);
        Dictionary<string, LevelingStaticModel> GetLeveling();
        QuestStaticModel GetQuest(string id);
        QuestGroupStaticModel GetQuestGroup(string id);
        ResourceStaticModel GetResource(string id);
        ResourceStaticModel[] GetResourcesArray();

        /// <summary>
        /// Both bundle methods take a target, a bundle name and its crc as text, and return whether
        /// they succeeded; only SetAndSave also receives the content.
        /// </summary>
        bool SetAndSave(object target, string bundleName, string crc, string content);
        bool UseBundleInCache(object target, string bundleName, string crc);
    }
}
