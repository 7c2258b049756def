/*
 * Wraps a character's shared template and per-player saved data, exposes both through properties,
 * and builds the character's stats from them. The constructor derives MAX_HP from the template's
 * HP range and the leveling curve named by hp_curve, and starts HP at that value. It then lets
 * subclasses add stats through SetupStats before equipping items from owner-affecting inventories.
 * Items change stats by adding or removing their modifier lists on the shared stats collection,
 * and equipedItems records what was applied so it can be removed later.
 */
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.RPG.Stats;
using zaltanix.corebase;
using UnityEngine;

namespace zaltanix.core.model.character
{
	public class Character
	{
		/*************************************************************************************
		 * 1 - Variable Declaration
		 *************************************************************************************/
		public CharacterStaticModel Template { get; protected set; }
		public CharacterDynamicModel Data { get; private set; }
		public string Id => Data.id;
		public string staticId => Template.id;
		/// <summary>
		/// Level, experience, fragments and health read and write Data directly, so changes land in
		/// the saved model; Level and ExperiencePoints also push through Data's reactive
		/// properties.
		/// </summary>
		public int Level
		{
			get => Data.level;
			set => Data.level = value;
		}
		public string TemplateId => Template.id;
		public int ExperiencePoints
		{
			get => Data.xp;
			set => Data.xp = value;
		}
		public int Fragments
		{
			get => Data.fragments;
			set => Data.fragments = value;
		}
		/// <summary>
		/// This is the stored health in Data, which is separate from the HP stat that the
		/// constructor starts at MAX_HP.
		/// </summary>
		public int HealthPoints
		{
			get => Data.current_health;
			set => Data.current_health = value;
		}
		public string Name => Template.name;
		public int Rarity => Template.rarity;
		public int MaxLevel => Template.max_level;
		public string[] InventoriesIDs => Data.inventories;

		public Character EvolutionTarget { get; set; }

		protected Dictionary<string, LevelingStaticModel> leveling;

		protected Dictionary<string, Inventory> inventories = new Dictionary<string, Inventory>();
		public List<Item> equipedItems = new List<Item>();

		protected StatsCollection statsCollection;

		protected IStat HP;
		protected IStat MAX_HP;

		/*************************************************************************************
		* 2 - Constructor
		*************************************************************************************/

		public Character(CharacterStaticModel template, CharacterDynamicModel data,
		                 Dictionary<string, LevelingStaticModel> leveling,
		                 Dictionary<string, Inventory> inventories)
		{
			Template = template;
			Data = data;
			this.leveling = leveling;

			// The null-conditional keeps a null leveling table out of the curve path. Without a
			// matching curve, MAX_HP falls back to the template's upper HP bound, HP[1].
			if (leveling?.ContainsKey(template.hp_curve) == true)
			{
				MAX_HP = new Stat(StatType.MAX_HP,
				                  CalculateStatValue(template.HP, leveling[template.hp_curve].Curve));
			}
			else
			{
				MAX_HP = new Stat(StatType.MAX_HP, template.HP[1]);
			}

			HP = new Stat(StatType.HP, MAX_HP.GetCurrentValue());

			statsCollection = new StatsCollection(MAX_HP, HP);

			this.inventories = inventories;

			// SetupStats runs after statsCollection exists and before items are equipped, so stats
			// added by a subclass can receive item modifiers.
			SetupStats();

			EquipAllItems();
		}

		protected float CalculateStatValue(int[] statLimits, float[] curve)
		{
			var min = statLimits[0];
			var max = statLimits[1];

			// Level is mapped onto a curve slot with integer division and then clamped. For
			// example, level 5 with 10 curve points and a max level of 20 gives 50 / 20 = 2.
			var curveValueIndex = Mathf.Clamp(Data.level * curve.Length / Template.max_level, 0, curve.Length - 1);

			// The value is interpolated between the template's two limits and rounded up. Limits
			// 100 and 200 with a curve value of 0.25 give ceil(125) = 125.
			return (float) System.Math.Ceiling(min + (max - min) * curve[curveValueIndex]);
		}

		/*************************************************************************************
		 * 3 - Public methods
		 *************************************************************************************/
		public virtual void SetupStats() { }

		protected void EquipAllItems()
		{
			UnEquipItems(equipedItems);

			foreach (var inventory in inventories.Values)
			{
				if (inventory.IsOwnerAffected)
				{
					EquipItems(inventory.GetItems().ToArray());
				}
			}
		}

		public IStat GetStat(StatType type)
		{
			return statsCollection.GetStat(type);
		}

		public float GetStatValue(StatType type)
		{
			return statsCollection.GetStat(type).GetCurrentValue();
		}

		public override string ToString()
		{
			return Id + "[" + TemplateId + "]";
		}

		public void EquipItems(params Item[] storedItems)
		{
			foreach (var storedItem in storedItems)
			{
				EquipItem(storedItem);
			}
		}

		public void EquipItem(Item item)
		{
			// A null item is only logged and skipped, so EquipItems goes on with the rest.
			if (item.IsNull())
			{
				Debug.LogWarning("#Item# trying to add null item");
				return;
			}

			statsCollection.AddModifierList(item.Modifiers);

			equipedItems.Add(item);
		}

		public void UnEquipitem(Item item)
		{
			// Removing an item that was never equipped only logs an error and leaves the stats
			// unchanged.
			if (equipedItems.Contains(item))
			{
				statsCollection.RemoveModifierList(item.Modifiers);

				equipedItems.Remove(item);
			}
			else
			{
				Debug.LogError("#Item# trying to delete unequiped item");
			}
		}

		public void UnEquipItems(List<Item> items)
		{
			foreach (var item in items)
			{
				UnEquipitem(item);
			}
		}

		public void UnEquipItems(params Item[] items)
		{
			foreach (var item in items)
			{
				UnEquipitem(item);
			}
		}

		protected Inventory GetInventoryByTemplate(string inventoryTemplateID)
		{
			Inventory storage = null;
			// Returns null when no inventory with that template id was passed in.
			inventories.TryGetValue(inventoryTemplateID, out storage);
			return storage;
		}
	}
}
