/*
 * Holds a game's changeable state as one keyed dictionary per kind of entity, plus single friends,
 * inbox and suggested-friends objects. Each collection is reached three ways: a lowercase property
 * that Newtonsoft.Json reads and writes, a capitalised property that lists its keys, and
 * Get/Set/Remove/Count/GetSerialized methods. Those methods take and return the base model types,
 * so callers need not know the generic arguments. Most lowercase setters hand the incoming
 * dictionary to the injected IJsonSystem instead of replacing the field, so injection must happen
 * before any deserialization, setter call or serialization. The constructor seeds the characters
 * dictionary with the main player entry.
 */
using System;
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;
using zaltanix.coreserver.friends;
using zaltanix.json;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Each type argument is bound to its base model. TCharacter also needs a parameterless
    /// constructor so the constructor below can create the main player.
    /// </summary>
    public class GameDynamicModel<TPlayer, TCharacter, TItems, TBuilding, TInventory, TProgress, TQuest, TQuestGroup, TStatisticsModel, TInbox, TSale, TIncrementalSale, TFriend, TSuggestedFriends> : IGameDynamicModel
        where TPlayer : PlayerDynamicModel
        where TCharacter : CharacterDynamicModel, new()
        where TItems : ItemDynamicModel
		where TBuilding : BuildingDynamicModel
        where TInventory : InventoryDynamicModel
        where TProgress : ProgressDynamicModel
        where TQuest : QuestDynamicModel
        where TQuestGroup : QuestGroupDynamicModel
		where TStatisticsModel : StatisticsDynamicModel
		where TInbox : InBoxModel
		where TSale : SaleDynamicModel
		where TIncrementalSale : IncrementalSaleDynamicModel
		where TFriend : FriendModel
		where TSuggestedFriends : SuggestedFriendsModel
	{		

		/// <summary>
		/// Backing stores, each created in the constructor. All except _sales and _incrementalSales
		/// are never reassigned; their setters only fill them.
		/// </summary>
		protected Dictionary<string, TBuilding> _buildings;
		protected Dictionary<string, TCharacter> _characters;
		protected Dictionary<string, ChestDynamicModel> _freeChests;
		protected Dictionary<string, TIncrementalSale> _incrementalSales;
		protected Dictionary<string, TInventory> _inventories;
		protected Dictionary<string, TItems> _items;

		/// <summary>
		/// Zenject fills this after construction and it is null until then. Every
		/// PopulateDictionary setter and every GetSerialized method dereferences it.
		/// </summary>
		[Inject]
		protected IJsonSystem _jsonSystem;

		protected Dictionary<string, ChestDynamicModel> _playerChests;
		protected Dictionary<string, TPlayer> _players;
		protected Dictionary<string, TProgress> _progress;
		protected Dictionary<string, TQuestGroup> _questGroups;
		protected Dictionary<string, TQuest> _quests;
		protected Dictionary<string, TSale> _sales;
		protected Dictionary<string, TStatisticsModel> _statistics;
		
		/// <summary>
		/// Replace makes Newtonsoft.Json build a new friends object on deserialization rather than
		/// filling the existing one.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public TFriend friends;
        
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public TInbox inbox;
        /// <summary>
        /// Key of the main character in characters. It starts as "MAIN_PLAYER" and, being a public
        /// field, can also be overwritten from JSON.
        /// </summary>
        public string main_player_id;
        
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public TSuggestedFriends suggested_friends;
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TBuilding> buildings
		{
			get
			{
				return _buildings;
			}
			set
			{
				// The current dictionary and the incoming one both go to PopulateDictionary, and
				// the field is not reassigned. References taken earlier from the getter therefore
				// still point at the model's live dictionary.
				_jsonSystem.PopulateDictionary(_buildings, value);
			}
		}

		/// <summary>
		/// Returns the live Keys view, so it reflects later adds and removes. Changing buildings
		/// while enumerating it throws InvalidOperationException.
		/// </summary>
		public IEnumerable<string> Buildings
		{
			get
			{
				return buildings.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TCharacter> characters
		{
			get
			{
				return _characters;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_characters, value);
			}
		}

		public IEnumerable<string> Characters
		{
			get
			{
				// Unlike the other key lists, this one builds a new list. It skips the literal
				// "MAIN_PLAYER" rather than main_player_id: keys MAIN_PLAYER and guard_1 give
				// [guard_1].
				List<string> list = new List<string>();
				foreach(string key in characters.Keys)
				{
					if (key != "MAIN_PLAYER")
					{
						list.Add(key);
					}
				}
				return list;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, ChestDynamicModel> freeChests
		{
			get
			{
				return _freeChests;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_freeChests, value);
			}
		}

		public IEnumerable<string> FreeChests
		{
			get
			{
				return freeChests.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TIncrementalSale> incrementalSales
		{
			get
			{
				return _incrementalSales;
			}
			set
			{
				// Unlike most collections here, this setter swaps in the incoming dictionary.
				// Dictionaries obtained earlier from the getter are no longer the model's.
				_incrementalSales = value;
			}
		}
		
		public IEnumerable<string> IncrementalSales
		{
			get
			{
				return incrementalSales.Keys;
			}
		}

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TInventory> inventories
		{
			get
			{
				return _inventories;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_inventories, value);
			}
		}

		public IEnumerable<string> Inventories
		{
			get
			{
				return inventories.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TItems> items
		{
			get
			{
				return _items;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_items, value);
			}
		}

		public IEnumerable<string> Items
		{
			get
			{
				return items.Keys;
			}
		}
		
		/// <summary>
		/// This property has no setter. With Reuse, Json.NET fills the existing main character in
		/// place, and serialization writes it out beside characters. It is null when no entry
		/// exists under main_player_id.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
		public TCharacter main_player
		{
			get
			{
				return GetMainCharacter() as TCharacter;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, ChestDynamicModel> playerChests
		{
			get
			{
				return _playerChests;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_playerChests, value);
			}
		}

		public IEnumerable<string> PlayerChests
		{
			get
			{
				return playerChests.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TPlayer> players
		{
			get
			{
				return _players;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_players, value);
			}
		}

		public IEnumerable<string> Players
		{
			get
			{
				return players.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TProgress> progress
		{
			get
			{
				return _progress;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_progress, value);
			}
		}

		public IEnumerable<string> Progress
		{
			get
			{
				return progress.Keys;
			}
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TQuestGroup> questGroups
		{
			get
			{
				return _questGroups;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_questGroups, value);
			}
		}

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TQuest> quests
		{
			get
			{
				return _quests;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_quests, value);
			}
		}

		public IEnumerable<string> Quests
		{
			get
			{
				return quests.Keys;
			}
		}

		public IEnumerable<string> QuestsGroups
		{
			get
			{
				return questGroups.Keys;
			}	
		}
		
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TSale> sales
		{
			get
			{
				return _sales;
			}
			set
			{
				// Replaces the field outright, as incrementalSales does, instead of populating the
				// current dictionary.
				_sales = value;
			}
		}
		
		public IEnumerable<string> Sales
		{
			get
			{
				return sales.Keys;
			}
		}

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TStatisticsModel> statistics
		{
			get
			{
				return _statistics;
			}
			set
			{
				_jsonSystem.PopulateDictionary(_statistics, value);
			}
		}

		public IEnumerable<string> Statistics
		{
			get
			{
				return statistics.Keys;
			}
		}

		/// <summary>
		/// Creates every dictionary, so the getters never return null on a fresh model. Characters
		/// starts with one entry, a new TCharacter under "MAIN_PLAYER".
		/// </summary>
		public GameDynamicModel() : base()
		{
			main_player_id = "MAIN_PLAYER";
			_players = new Dictionary<string, TPlayer>();
			_characters = new Dictionary<string, TCharacter>(){{"MAIN_PLAYER", new TCharacter()}};
			_items = new Dictionary<string, TItems>();
			_buildings = new Dictionary<string, TBuilding>();
			_inventories = new Dictionary<string, TInventory>();
			_progress = new Dictionary<string, TProgress>();
			_quests = new Dictionary<string, TQuest>();
			_questGroups = new Dictionary<string, TQuestGroup>();
			_statistics = new Dictionary<string, TStatisticsModel>();
			_sales = new Dictionary<string, TSale>();
			_incrementalSales = new Dictionary<string, TIncrementalSale>();
			_playerChests = new Dictionary<string, ChestDynamicModel>();
			_freeChests = new Dictionary<string, ChestDynamicModel>();
		}

		/// <summary>
		/// Also removes the main character entry, so GetMainCharacter returns null afterwards until
		/// SetCharacter restores it. friends, inbox, suggested_friends and main_player_id are left
		/// as they are.
		/// </summary>
		public virtual void Clear()
		{
			players.Clear();
			characters.Clear();
			items.Clear();
			buildings.Clear();
			inventories.Clear();
			progress.Clear();
			quests.Clear();
			questGroups.Clear();
			statistics.Clear();
			sales.Clear();
			incrementalSales.Clear();
			playerChests.Clear();
			freeChests.Clear();
		}

		/// <summary>
		/// TryGetValue leaves result null when the id is absent, so a missing key yields null
		/// instead of an exception. A null id throws ArgumentNullException. The other TryGetValue
		/// lookups behave the same way.
		/// </summary>
		public BuildingDynamicModel GetBuilding(string id)
		{
			TBuilding result;
			buildings.TryGetValue(id, out result);
			return result;
		}

		public int GetBuildingCount()
		{
			return buildings.Count;
		}

		public BuildingDynamicModel[] GetBuildingsArray()
		{
			// Copies the values in dictionary enumeration order into a new array sized by Count.
			// Later changes to buildings do not affect the returned array.
			BuildingDynamicModel[] array = new BuildingDynamicModel[buildings.Count];
			int num = 0;
			foreach (TBuilding value in buildings.Values)
			{
				BuildingDynamicModel buildingDynamicModel = value;
				array[num] = buildingDynamicModel;
				num++;
			}
			return array;
		}

		public CharacterDynamicModel GetCharacter(string id)
		{
			TCharacter result = default(TCharacter);
			characters.TryGetValue(id, out result);
			return result;
		}

		public int GetCharacterCount()
		{
			return characters.Count;
		}

		public ChestDynamicModel GetFreeChest(string id)
		{
			ChestDynamicModel result;
			freeChests.TryGetValue(id, out result);
			return result;
		}

		public int GetFreeChestsCount()
		{
			return freeChests.Count;
		}

		public InBoxModel GetInbox()
		{
			return inbox;
		}

		public IncrementalSaleDynamicModel GetIncrementalSale(string id)
		{
			TIncrementalSale result = default(TIncrementalSale);
			incrementalSales.TryGetValue(id, out result);
			return result;
		}

		public int GetIncrementalSalesCount()
		{
			return incrementalSales.Count;
		}

		public InventoryDynamicModel GetInventory(string id)
		{
			TInventory result;
			inventories.TryGetValue(id, out result);
			return result;
		}

		public InventoryDynamicModel GetInventoryByTemplateId(string templateId)
		{
			// Linear scan by the inventory's templateId field, not by dictionary key. It returns
			// the first match in enumeration order, or null when none matches.
			foreach (KeyValuePair<string, TInventory> inventory in inventories)
			{
                if (inventory.Value.templateId == templateId)
                {
					return inventory.Value;
				}
			}
			return null;
		}

		public int GetInventoryCount()
		{
			return inventories.Count;
		}

		public ItemDynamicModel GetItem(string id)
		{
			TItems result = default(TItems);
			items.TryGetValue(id, out result);
			return result;
		}

		public int GetItemCount()
		{
			return items.Count;
		}

		public CharacterDynamicModel GetMainCharacter()
		{
			return GetCharacter(main_player_id);
		}

		public PlayerDynamicModel GetPlayer(string id)
		{
			// Uses the indexer, so unlike the other lookups an unknown id throws
			// KeyNotFoundException instead of returning null.
			return players[id];
		}

		public ChestDynamicModel GetPlayerChest(string id)
		{
			ChestDynamicModel result;
			playerChests.TryGetValue(id, out result);
			return result;
		}

		public int GetPlayerChestsCount()
		{
			return playerChests.Count;
		}

		public int GetPlayerCount()
		{
			return players.Count;
		}

		public ProgressDynamicModel GetProgressByTemplateId(string templateId)
		{
			TProgress result;
			// Progress entries are keyed directly by template id, so this is a plain key lookup.
			progress.TryGetValue(templateId, out result);
			return result;
		}

		public int GetProgressCount()
		{
			return progress.Count;
		}

		/// <summary>
		/// Returns -1 when no progress exists for the template. For example, an absent id gives -1,
		/// and an entry whose currentLevel is 3 gives 3.
		/// </summary>
		public int GetProgressLevel(string templateId)
		{
			ProgressDynamicModel progressByTemplateId = GetProgressByTemplateId(templateId);
			if (progressByTemplateId != null)
			{
				return progressByTemplateId.currentLevel;
			}
			return -1;
		}

		public QuestDynamicModel GetQuest(string id)
		{
			TQuest result;
			quests.TryGetValue(id, out result);
			return result;
		}

		public QuestGroupDynamicModel GetQuestGroup(string id)
		{
			TQuestGroup result;
			questGroups.TryGetValue(id, out result);
			return result;
		}

		public int GetQuestsCount()
		{
			return quests.Count;
		}

		public int GetQuestsGroupsCount()
		{
			return questGroups.Count;
		}

		public SaleDynamicModel GetSale(string id)
		{
			TSale result = default(TSale);
			sales.TryGetValue(id, out result);
			return result;
		}

		public int GetSalesCount()
		{
			return sales.Count;
		}

		public string GetSerializedBuildingsData()
		{
			// Serializes the live dictionary through the injected IJsonSystem, so it fails if
			// injection has not happened yet.
			return _jsonSystem.SerializeObject(buildings);
		}

		public string GetSerializedCharacterData()
		{
			return _jsonSystem.SerializeObject(characters);
		}

		public string GetSerializedFreeChestData()
		{
			return _jsonSystem.SerializeObject(freeChests);
		}

		public string GetSerializedIncrementalSalesData()
		{
			return _jsonSystem.SerializeObject(incrementalSales);
		}

		public string GetSerializedInventoryData()
		{
			return _jsonSystem.SerializeObject(inventories);
		}

		public string GetSerializedItemsData()
		{
			return _jsonSystem.SerializeObject(items);
		}

		public string GetSerializedPlayerChestData()
		{
			return _jsonSystem.SerializeObject(playerChests);
		}

		public string GetSerializedPlayerData()
		{
			return _jsonSystem.SerializeObject(players);
		}

		public string GetSerializedProgressData()
		{
			return _jsonSystem.SerializeObject(progress);
		}

		public string GetSerializedQuestsData()
		{
			return _jsonSystem.SerializeObject(quests);
		}

		public string GetSerializedQuestsGroupsData()
		{
			return _jsonSystem.SerializeObject(questGroups);
		}

		public string GetSerializedSalesData()
		{
			return _jsonSystem.SerializeObject(sales);
		}

		public string GetSerializedStatisticsData()
		{
			return _jsonSystem.SerializeObject(statistics);
		}

		public StatisticsDynamicModel GetStatistic(string id)
		{
			TStatisticsModel result;
			statistics.TryGetValue(id, out result);
			return result;
		}

		public int GetStatisticsCount()
		{
			return statistics.Count;
		}

		public void RemoveBuilding(string id)
		{
			// Removing an id that is absent does nothing. The same holds for the other Remove
			// methods.
			buildings.Remove(id);
		}

		public void RemoveCharacter(string id)
		{
			characters.Remove(id);
		}

		public void RemoveFreeChest(string id)
		{
			freeChests.Remove(id);
		}

		public void RemoveIncrementalSale(string id)
		{
			incrementalSales.Remove(id);
		}

		public void RemoveInventory(string id)
		{
			inventories.Remove(id);
		}

		public void RemoveItem(string id)
		{
			items.Remove(id);
		}

		public void RemovePlayer(string id)
		{
			players.Remove(id);
		}

		public void RemovePlayerChest(string id)
		{
			playerChests.Remove(id);
		}

		public void RemoveProgress(string id)
		{
			progress.Remove(id);
		}

		public void RemoveQuest(string id)
		{
			quests.Remove(id);
		}

		public void RemoveQuestsGroup(string id)
		{
			questGroups.Remove(id);
		}

		public void RemoveSale(string id)
		{
			sales.Remove(id);
		}

		public void RemoveStatistic(string id)
		{
			statistics.Remove(id);
		}

		public void Save()
		{
		}

		public void SetBuilding(string id, BuildingDynamicModel building)
		{
			// The as-cast stores null under id when building is not a TBuilding, instead of
			// throwing. An existing entry is overwritten. The other Set methods follow the same
			// pattern.
			buildings[id] = (building as TBuilding);
		}

		public void SetCharacter(string id, CharacterDynamicModel character)
		{
			// Writing under main_player_id changes what GetMainCharacter and main_player return.
			characters[id] = (character as TCharacter);
		}

		public void SetFreeChest(string id, ChestDynamicModel chest)
		{
			freeChests[id] = chest;
		}

		public void SetIncrementalSale(string id, IncrementalSaleDynamicModel incrementalSale)
		{
			incrementalSales[id] = (incrementalSale as TIncrementalSale);
		}

		public void SetInventory(string id, InventoryDynamicModel inventory)
		{
			inventories[id] = (inventory as TInventory);
		}

		public void SetItem(string id, ItemDynamicModel item)
		{
			items[id] = (item as TItems);
		}

		public void SetPlayer(string id, PlayerDynamicModel player)
		{
			players[id] = (player as TPlayer);
		}

		public void SetPlayerChest(string id, ChestDynamicModel chest)
		{
			playerChests[id] = chest;
		}

		public void SetProgress(string id, ProgressDynamicModel value)
		{
			progress[id] = (value as TProgress);
		}

		public void SetQuest(string id, QuestDynamicModel quest)
		{
			quests[id] = (quest as TQuest);
		}

		public void SetQuestsGroup(string id, QuestGroupDynamicModel questGroup)
		{
			questGroups[id] = (questGroup as TQuestGroup);
		}

		public void SetSale(string id, SaleDynamicModel sale)
		{
			sales[id] = (sale as TSale);
		}

		public void SetStatistic(string id, StatisticsDynamicModel statistic)
		{
			statistics[id] = (statistic as TStatisticsModel);
		}
	}
}
