/*
 * Holds the game's static definitions in string-keyed dictionaries, one per kind, with typed
 * getters, setters, key views and JSON serializers for each. Definitions arrive through the Set*
 * methods or through UseBundleInCache, which fills a target object from JSON text using the
 * injected JSON system. That text comes from a copy persisted in ObscuredPrefs when the stored
 * bundle name and hash match the request, and otherwise from a Unity Resources text asset. A
 * successful load from resources writes the bundle name, an MD5 of its text and the text itself
 * back to ObscuredPrefs, so the next call with the same name and hash can skip the asset load.
 */
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Arenas;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.buildings;
using zaltanix.coreserver;
using zaltanix.json;
using zaltanix.resources;
using zaltanix.security;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// This class is responsible for supporting all JSON based game logic.  
    /// </summary>
    public class GameStaticModel<TInApps, TInGames, TResources, TCharacters, 
        TLeveling, TItems, TBuildings, TInventory, TConfig, TGachaSpin, 
        TBundle, TArena, TQuest, TQuestGroup>
            : IGameStaticModel
                where TInApps : InAppStaticModel
                where TInGames : InGameStaticModel
                where TResources : ResourceStaticModel
                where TCharacters : CharacterStaticModel
                where TLeveling : LevelingStaticModel
                where TItems : ItemStaticModel                
                where TBuildings : BuildingStaticModel
                where TInventory : InventoryStaticModel
                where TConfig : ConfigurationStaticModel                
                where TGachaSpin : GachaSpinStaticModel
                where TBundle : BundleModel
                where TArena : ArenaStaticModel
                where TQuest : QuestStaticModel
                where TQuestGroup : QuestGroupStaticModel
    {
        [Inject]
        private CoreServerSettings settings;

        /// <summary>
        /// Set by Zenject after construction, so it must be in place before Set, SetAndSave,
        /// UseBundleInCache or any GetSerialized* method runs.
        /// </summary>
        [Inject]
        private IJsonSystem _jsonSystem;
        /// <summary>
        /// Used only to hash bundle text with MD5; that hash becomes the cached CRC that
        /// UseBundleInCache later compares against its crc argument.
        /// </summary>
        [Inject]
        private ISecuritySigner _security;
        [Inject]
        private IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Creates each dictionary empty, so lookups made before anything is loaded find nothing
        /// and return null, or an empty string for CRCs, instead of throwing.
        /// </summary>
        public GameStaticModel()
        {
            crcList = new Dictionary<string, string>();
            inApps = new Dictionary<string, TInApps>();
            inGames = new Dictionary<string, TInGames>();
            resources = new Dictionary<string, TResources>();
            characters = new Dictionary<string, TCharacters>();
            leveling = new Dictionary<string, LevelingStaticModel>();
            items = new Dictionary<string, TItems>();
            buildings = new Dictionary<string, TBuildings>();
            inventories = new Dictionary<string, TInventory>();
            config = new Dictionary<string, TConfig>();
            spins = new Dictionary<string, TGachaSpin>();
            bundles = new Dictionary<string, TBundle>();
            arenas = new Dictionary<string, TArena>();
            questGroups = new Dictionary<string, TQuestGroup>();
            quests = new Dictionary<string, TQuest>();
            chests = new Dictionary<string, ChestStaticModel>();
        }

        /// <summary>
        /// Empties the dictionaries named below in place, so code that holds references to them
        /// sees the cleared state; the bundle cache persisted in ObscuredPrefs is not touched.
        /// </summary>
        public void Clear()
        {
            crcList.Clear();
            inApps.Clear();
            inGames.Clear();
            resources.Clear();
            characters.Clear();
            leveling.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            config.Clear();
            spins.Clear();
            bundles.Clear();
            questGroups.Clear();
            quests.Clear();
            chests.Clear();
        }

        /// <summary>
        /// Lookup pattern shared by the typed getters below: TryGetValue on the matching
        /// dictionary, report a miss through SendMissingDefinitionError, then return null, so
        /// callers must null-check the result. A null id makes the dictionary throw
        /// ArgumentNullException instead.
        /// </summary>
        public ArenaStaticModel GetArena(string id)
        {
            TArena arena; 

            if (!arenas.TryGetValue(id, out arena))
            {
                SendMissingDefinitionError("Arena", id);
                return null;
            }

            return arena; 
        }

        /// <summary>
        /// The stored value is already a TBuildings, so it is returned as its BuildingStaticModel
        /// base type without any conversion.
        /// </summary>
        public BuildingStaticModel GetBuilding(string id)
        {
            TBuildings building;

            if (!buildings.TryGetValue(id, out building))
            {
                SendMissingDefinitionError("Building", id);
                return null;
            }

            return building;
        }

        /// <summary>
        /// Keys here are the same ids that the Bundles property enumerates.
        /// </summary>
        public BundleModel GetBundleModel(string id)
        {
            TBundle bundle;

            if (!bundles.TryGetValue(id, out bundle))
            {
                SendMissingDefinitionError("Bundle", id);
                return null;
            }

            return bundle;
        }

        public CharacterStaticModel GetCharacter(string id)
        {
            TCharacters character;

            if (!characters.TryGetValue(id, out character))
            {
                SendMissingDefinitionError("Character", id);
                return null;
            }

            return character;
        }

        /// <summary>
        /// Chests use the plain ChestStaticModel type with no type parameter, so whatever SetChest
        /// receives is stored and returned exactly as given.
        /// </summary>
        public ChestStaticModel GetChest(string id)
        {
            ChestStaticModel chest;

            if (!chests.TryGetValue(id, out chest))
            {
                SendMissingDefinitionError("Chest", id);
                return null;
            }

            return chest;
        }

        /// <summary>
        /// The configuration is a single entry looked up under the fixed key "config", so a loaded
        /// configuration map that uses any other key makes this return null.
        /// </summary>
        public ConfigurationStaticModel GetConfiguration()
        {
            TConfig configuration;

            if (!config.TryGetValue("config", out configuration))
            {
                SendMissingDefinitionError("Configuration", "config");
                return null;
            }
        
            return configuration;
        }

        /// <summary>
        /// Unlike the other getters, a miss returns string.Empty rather than null, so callers get
        /// an empty CRC and need no null check.
        /// </summary>
        public string GetCrc(string id)
        {
            string crc;

            if (!crcList.TryGetValue(id, out crc))
            {
                SendMissingDefinitionError("Crc", id);
                return string.Empty;
            }
        
            return crc;
        }

        public GachaSpinStaticModel GetGachaSpin(string id)
        {
            TGachaSpin spin;
        
            if (!spins.TryGetValue(id, out spin))
            {
                SendMissingDefinitionError("Spin", id);
                return null;
            }

            return spin;
        }

        public InAppStaticModel GetInApp(string id)
        {
            TInApps inApp;

            if (!inApps.TryGetValue(id, out inApp))
            {
                SendMissingDefinitionError("InApp", id);
                return null;
            }

            return inApp;
        }

        public InGameStaticModel GetInGame(string id)
        {
            TInGames inGame;

            if (!inGames.TryGetValue(id, out inGame))
            {
                SendMissingDefinitionError("InGame", id);
                return null;
            }

            return inGame;
        }

        public InventoryStaticModel GetInventory(string id)
        {
            TInventory inventory;

            if (!inventories.TryGetValue(id, out inventory))
            {
                SendMissingDefinitionError("Inventory", id);
                return null;
            }

            return inventory;
        }

        public ItemStaticModel GetItem(string id)
        {
            TItems item;
            
            if (!items.TryGetValue(id, out item))
            {
                SendMissingDefinitionError("Item", id);
                return null;
            }

            return item;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers that add or remove entries change
        /// this model's leveling table directly.
        /// </summary>
        public Dictionary<String, LevelingStaticModel> GetLeveling()
        {
            return leveling;
        }

        /// <summary>
        /// Returns the id of the first resource whose premium flag is set, in the dictionary's
        /// enumeration order, or null when none is flagged; if several are flagged, only one id is
        /// reported.
        /// </summary>
        public string GetPremiumResourceId()
        {
            foreach (KeyValuePair<String, TResources> keyValue in resources)
            {
                ResourceStaticModel resoure = keyValue.Value;
                if (resoure.premium)
                {
                    return resoure.id;
                }
            }

            return null;
        }

        public QuestStaticModel GetQuest(string id)
        {
            TQuest quest; 

            if (!quests.TryGetValue(id, out quest))
            {
                SendMissingDefinitionError("Quest", id);
                return null;
            }

            return quest; 
        }

        public QuestGroupStaticModel GetQuestGroup(string id)
        {
            TQuestGroup questGroup; 

            if (!questGroups.TryGetValue(id, out questGroup))
            {
                SendMissingDefinitionError("QuestGroup", id);
                return null;
            }

            return questGroup; 
        }

        public ResourceStaticModel GetResource(string id)
        {
            TResources resource;

            if (!resources.TryGetValue(id, out resource))
            {
                SendMissingDefinitionError("Resource", id);
                return null;
            }

            return resource;
        }

        /// <summary>
        /// Copies the resource values into a new array sized to the current count; for example, 3
        /// stored resources give a length-3 array in enumeration order. Replacing entries in the
        /// array does not change the dictionary.
        /// </summary>
        public ResourceStaticModel[] GetResourcesArray()
        {
            ResourceStaticModel[] resourcesArray = new ResourceStaticModel[resources.Count];

            int i = 0;
            foreach (var resource in resources.Values)
            {
                ResourceStaticModel resourceStaticModel = resource;
                resourcesArray[i] = resourceStaticModel;
                i++;
            }

            return resourcesArray;
        }

        /// <summary>
        /// Each GetSerialized* method passes one whole dictionary to the injected JSON system and
        /// returns the resulting text.
        /// </summary>
        public string GetSerializedArenaData()
        {
            return _jsonSystem.SerializeObject(arenas);
        }

        public string GetSerializedBuildingData()
        {
            return _jsonSystem.SerializeObject(buildings);
        }

        public string GetSerializedCharacterData()
        {
            return _jsonSystem.SerializeObject(characters);
        }

        public string GetSerializedChestData()
        {
            return _jsonSystem.SerializeObject(chests);
        }

        public string GetSerializedConfigurationData()
        {
            return _jsonSystem.SerializeObject(config);
        }

        public string GetSerializedGachaSpinData()
        {
            return _jsonSystem.SerializeObject(spins);
        }

        public string GetSerializedInAppData()
        {
            return _jsonSystem.SerializeObject(inApps);
        }

        public string GetSerializedInGameData()
        {
            return _jsonSystem.SerializeObject(inGames);
        }

        public string GetSerializedInventoryData()
        {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedItemData()
        {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedLevelingData()
        {
            return _jsonSystem.SerializeObject(leveling);
        }

        public string GetSerializedQuestData()
        {
            return _jsonSystem.SerializeObject(quests);
        }

        public string GetSerializedQuestGroupData()
        {
            return _jsonSystem.SerializeObject(questGroups);
        }

        public string GetSerializedResourceData()
        {
            return _jsonSystem.SerializeObject(resources);
        }

        private void SendMissingDefinitionError(string elementType, string templateId)
        {
        }

        /// <summary>
        /// Fills an existing target object from JSON text with PopulateObject rather than creating
        /// a new one, so target members absent from the JSON keep their current values. Any
        /// exception is logged and reported as false.
        /// </summary>
        protected bool Set(object target, string content)
        {
            try
            {
                _jsonSystem.PopulateObject(content, target);
                return true;
            }
            catch(Exception e)
            {
                DortanorLog.Error("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD. " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Persists the bundle only after a successful populate. The stored CRC is the MD5 of
        /// content, so a later UseBundleInCache call hits the cache only when its crc equals that
        /// hash. On failure nothing is written and the previous cache stays.
        /// </summary>
        public bool SetAndSave(object target, string bundleName, string crc, string content)
        {
            if (Set(target, content))
            {
                cacheBundleName = bundleName;
                cacheBundleCrc = _security.Md5(content);
                cacheBundleContent = content;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Setters assign through the indexer, so an existing id is overwritten rather than
        /// rejected; the as-cast stores null for a model that is not of the concrete generic type.
        /// </summary>
        public void SetArena(string id, ArenaStaticModel arena)
        {
            arenas[id] = arena as TArena;
        }

        public void SetBuilding(string id, BuildingStaticModel building)
        {
            buildings[id] = building as TBuildings;
        }

        public void SetCharacter(string id, CharacterStaticModel character)
        {
            characters[id] = character as TCharacters;
        }

        /// <summary>
        /// No cast is applied here, so the chest is stored as given.
        /// </summary>
        public void SetChest(string id, ChestStaticModel chest)
        {
            chests[id] = chest;
        }

        /// <summary>
        /// CRC strings are stored per id and read back through GetCrc.
        /// </summary>
        public void SetCrc(string id, string value)
        {
            crcList[id] = value;
        }

        public void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin)
        {
            spins[id] = gachaSpin as TGachaSpin;
        }

        public void SetInApp(string id, InAppStaticModel inApp)
        {
            inApps[id] = inApp as TInApps;
        }

        public void SetInGame(string id, InGameStaticModel inGame)
        {
            inGames[id] = inGame as TInGames;
        }

        public void SetInventory(string id, InventoryStaticModel inventory)
        {
            inventories[id] = inventory as TInventory;
        }

        public void SetItem(string id, ItemStaticModel item)
        {
            items[id] = item as TItems;
        }

        /// <summary>
        /// The parameter shares the field's name, hence this.leveling; the as-cast stores null for
        /// a model that is not a TLeveling.
        /// </summary>
        public void SetLeveling(string id, LevelingStaticModel leveling)
        {
            this.leveling[id] = leveling as TLeveling;
        }

        public void SetQuest(string id, QuestStaticModel quest)
        {
            quests[id] = quest as TQuest;
        }

        public void SetQuestGroup(string id, QuestGroupStaticModel questGroup)
        {
            questGroups[id] = questGroup as TQuestGroup;
        }

        public void SetResource(string id, ResourceStaticModel resource)
        {
            resources[id] = resource as TResources;
        }

        /// <summary>
        /// Loads bundleName into target, preferring the persisted copy. When the stored name and
        /// hash match, the cached text is populated and that result is returned, with no fallback
        /// to the asset if it fails. Otherwise Resources/Bundles/&lt;bundleName&gt; is loaded as a
        /// TextAsset and then populated and cached through SetAndSave.
        /// </summary>
        public bool UseBundleInCache(object target, string bundleName, string crc)
        {
            DortanorLog.Log("加载文件名======>  " + bundleName);
            // Example: after bundle "a" is loaded from resources, the stored hash is the MD5 of
            // its text, so a later call for "a" with that same hash takes this branch, while any
            // other crc reloads the asset.
            if (cacheBundleName == bundleName && cacheBundleCrc == crc )
            {
                string cacheBundleContent = this.cacheBundleContent;
                Debug.Log("Using GameData from cache! " + bundleName);
                return Set(target, cacheBundleContent);
            }

            // Resources.Load yields null both when nothing exists at this path and, after the
            // as-cast, when the asset is not a TextAsset; both cases return false.
            var asset = UnityEngine.Resources.Load("Bundles/" + bundleName) as TextAsset;

            if (asset != null)
            {
                string resourceContent = asset.text;
                if (SetAndSave(target, bundleName, crc, resourceContent))
                    return true;
                
                // Reached when the asset text does not populate target; nothing is cached and the
                // method returns false.
                Debug.LogError("Error populating bundle contents from resources, bad json or bad types in target.");
            }

            return false;
        }

        /// <summary>
        /// Contained arenas. 
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Arenas
        {
            // Key views are live: they reflect later Set and Clear calls, and changing the
            // dictionary while one is being enumerated throws InvalidOperationException.
            get { return arenas.Keys; }
        }

        /// <summary>
        /// Contained buildings.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Buildings
        {
            get { return buildings.Keys; }
        }

        /// <summary>
        /// Contained bundle strings. 
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Bundles
        {
            get { return bundles.Keys; }
        }

        /// <summary>
        /// Every get and set goes straight to ObscuredPrefs under its own key, so the cache
        /// survives restarts; an unset key reads back as the empty default.
        /// </summary>
        protected string cacheBundleContent
        {
            get { return ObscuredPrefs.GetString("gdf", ""); }
            set { ObscuredPrefs.SetString("gdf", value); }
        }

        /// <summary>
        /// Holds the MD5 written by SetAndSave, not the crc argument it was given.
        /// </summary>
        protected string cacheBundleCrc
        {
            get { return ObscuredPrefs.GetString("gdc", ""); }
            set { ObscuredPrefs.SetString("gdc", value); }
        }

        /// <summary>
        /// Compared with the requested bundle name before the cached text is used.
        /// </summary>
        protected string cacheBundleName
        {
            get { return ObscuredPrefs.GetString("gdbn", ""); }
            set { ObscuredPrefs.SetString("gdbn", value); }
        }

        /// <summary>
        /// Contained characters.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Characters
        {
            get { return characters.Keys; }
        }

        /// <summary>
        /// Contained chests.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Chests
        {
            get { return chests.Keys; }
        }

        /// <summary>
        /// Contained configurations.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Configurations
        {
            get { return config.Keys; }
        }

        /// <summary>
        /// Backup persistent static model information leftover from legacy upgrade
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Crcs
        {
            get { return crcList.Keys; }
        }

        /// <summary>
        /// Contained spins.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> GachaSpins
        {
            get { return spins.Keys; }
        }

        /// <summary>
        /// Contained in-apps.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> InApps
        {
            get { return inApps.Keys; }
        }

        /// <summary>
        /// Contained in-games.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> InGames
        {
            get { return inGames.Keys; }
        }

        /// <summary>
        /// Contained inventories.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Inventories
        {
            get { return inventories.Keys; }
        }

        /// <summary>
        /// Contained items.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Items
        {
            get { return items.Keys; }
        }

        /// <summary>
        /// Contained levelings.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Levelings
        {
            get { return leveling.Keys; }
        }

        /// <summary>
        /// Gets the local user identifier.
        /// </summary>
        /// <value>The local user identifier.</value>
        public string LocalUserId
        {
            // Unlike the key views, this property has no JsonIgnore, so a Newtonsoft serialization
            // of the model itself would include it; the value lives in ObscuredPrefs, not in this
            // object.
            get
            {
                return ObscuredPrefs.GetString("lpid", "");
            }
            set
            {
                ObscuredPrefs.SetString("lpid", value);
            }
        }

        /// <summary>
        /// Contained quest groups.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> QuestGroups
        {
            get { return questGroups.Keys; }
        }

        /// <summary>
        /// Contained quests.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Quests
        {
            get { return quests.Keys; }
        }

        /// <summary>
        /// Contained resources.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Resources
        {
            get { return resources.Keys; }
        }


        /// <summary>
        /// Arenas defined in the server.
        /// </summary>
        public Dictionary<String, TArena> arenas;

        /// <summary>
        /// Buildings defined in the server.
        /// </summary>
        public Dictionary<String, TBuildings> buildings;

        /// <summary>
        /// Bundles known to the server.
        /// </summary>
        public Dictionary<string, TBundle> bundles;

        /// <summary>
        /// Characters defined in the server.
        /// </summary>
        public Dictionary<String, TCharacters> characters;

        /// <summary>
        /// Chests defined in the server.
        /// </summary>
        public Dictionary<String, ChestStaticModel> chests;

        /// <summary>
        /// Configuration defined in the server.
        /// </summary>
        public Dictionary<String, TConfig> config;

        /// <summary>
        /// CRCs used to load persistent static models defined in server.
        /// </summary>
        public Dictionary<string, string> crcList;

        /// <summary>
        /// In-apps defined in the server.
        /// </summary>
        public Dictionary<String, TInApps> inApps;

        /// <summary>
        /// In-games defined in the server.
        /// </summary>
        public Dictionary<String, TInGames> inGames;

        /// <summary>
        /// Inventories defined in the server.
        /// </summary>
        public Dictionary<String, TInventory> inventories;

        /// <summary>
        /// Items defined in the server.
        /// </summary>
        public Dictionary<String, TItems> items;

        /// <summary>
        /// Levelings defined in the server.
        /// </summary>
        public Dictionary<String, LevelingStaticModel> leveling;

        /// <summary>
        /// Quest groups defined in the server.
        /// </summary>
        public Dictionary<String, TQuestGroup> questGroups;

        /// <summary>
        /// Quests defined in the server.
        /// </summary>
        public Dictionary<String, TQuest> quests;

        /// <summary>
        /// Resources defined in the server.
        /// </summary>
        public Dictionary<String, TResources> resources;

        /// <summary>
        /// Spins defined in the server.
        /// </summary>
        public Dictionary<String, TGachaSpin> spins;

    }
}
