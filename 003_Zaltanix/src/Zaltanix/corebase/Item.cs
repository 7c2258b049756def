/*
 * Wraps an ItemStaticModel template and an ItemDynamicModel record, exposing template fields and
 * per-instance data as properties. Init parses the template's type and category strings into enums
 * and builds stat modifiers from the dynamic stats_modified and stats_modified_values arrays.
 * Refresh rebuilds those modifiers after the data changes, and subclasses can override both steps.
 */
using Zaltanix.Frameworks.MVC;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;
using System;
using System.Collections.Generic;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Instantiates a new <see cref="Item"/> from a static and dynamic model.
    /// </summary>
    public class Item : IModel
	{
        protected List<StatModifier> modifiers;

        public ItemStaticModel Template { get; protected set; }
        public ItemDynamicModel Data { get; protected set; }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public string TemplateId { get { return Template.id; } }

        /// <summary>
        /// Data.level is stored 0-based and reported 1-based, so a stored 0 reads as Level 1; the
        /// private setter writes the raw value without that offset.
        /// </summary>
        public int Level
        {
            get { return (Data.level + 1); }
            private set { Data.level = value; }
        }

        public int Quantity
        {
            get { return Data.quantity; }
            set { Data.quantity = value; }
        }

        public ItemType Type { get; protected set; }

        public bool IsStackable { get { return Template.is_stackable; } }

        public int StackSize { get { return Template.stack_size; } }

        public ItemCategory[] Categories { get; protected set; }

        public string DescriptionKey { get { return Template.definition_key; } }

        public string[] StatsModified { get { return Data.stats_modified; } }

        public string[] StatsModifiedValues { get { return Data.stats_modified_values; } }

        public string[] StatsStaticModified { get { return Template.StatsModified; } }

        public string[] StatsStaticModifiedValues { get { return Template.StatsModifiedValues; } }

        public string[] CraftingMaterials { get { return Template.CraftingMaterials; } }

        public int[] CraftingAmount { get { return Template.CraftingAmount; } }

        public string[] CraftingStats { get { return Template.CraftingStats; } }

        public int[] CraftingStatsAmount { get { return Template.CraftingStatsAmount; } }

        public IEnumerable<StatModifier> Modifiers { get { return modifiers; } }

        public string GetCraftingCurrency() { return Template.crafting_currency; }
        public int GetCraftingCost() { return Template.crafting_cost; }

        /// <summary>
        /// For Zenject; Init must run before any property is read, since Template and Data are null
        /// until then.
        /// </summary>
        [Inject]
        public Item()
        {
        }

        public Item(ItemStaticModel template, ItemDynamicModel data)
        {
            Init(template, data);
        }

        public virtual void Init(ItemStaticModel template, ItemDynamicModel data)
        {
            modifiers = new List<StatModifier>();

            Template = template;
            Data = data;

            Type = EnumBaseType.Parse<ItemType>(template.type);
            Categories = EnumBaseType.Parse<ItemCategory>(template.Categories);

            CreateAndSetModifiers();
        }

        /// <summary>
        /// Pairs each name in StatsModified with the value at the same index in
        /// StatsModifiedValues, so the values array must be at least as long as the names array.
        /// Empty names and names that parse to NONE are skipped. Clearing first keeps Refresh from
        /// duplicating modifiers.
        /// </summary>
        protected virtual void CreateAndSetModifiers()
        {
            StatModifierFactory modifierFactory = new StatModifierFactory();

            modifiers.Clear();

            string[] stats = StatsModified;
            string[] statsValues = StatsModifiedValues;

            for (int i = 0; i < stats.Length; i++)
            {
                if (!string.IsNullOrEmpty(stats[i]))
                {
                    StatType type = EnumBaseType.Parse<StatType>(StatsModified[i]);
                    if (type != StatType.NONE)
                    {
                        // Every modifier is created with the Equipped value type.
                        StatModifier modifier = modifierFactory.Parse(statsValues[i], type, false, false, EStatValueType.Equipped);
                        modifiers.Add(modifier);
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the stored level; the modifiers are not rebuilt here, so Refresh has to be
        /// called separately when they depend on the level.
        /// </summary>
        public virtual void LevelUp() { Data.level++; }

        public virtual void Refresh()
        {
            CreateAndSetModifiers();
        }
    }
}
