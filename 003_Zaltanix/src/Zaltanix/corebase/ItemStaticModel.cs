/*
 * Static item template read from JSON. Public fields carry plain values, while private
 * [JsonProperty] array fields are filled by Json.NET and exposed through read-only getters.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    /// <summary>
    /// Static item template loaded from JSON; the array getters return the arrays as loaded.
    /// </summary>
    public class ItemStaticModel
    {
        public String id;
        public String type;
        public Boolean is_stackable;
        public Int32 stack_size;
        public String definition_key;
        public String crafting_currency;
        public Int32 crafting_cost;

        /// <summary>
        /// JsonProperty lets Json.NET set these private fields from keys of the same name; without
        /// it they would stay null.
        /// </summary>
        [JsonProperty] private String[] categories;
        [JsonProperty] private String[] stats_modified;
        [JsonProperty] private String[] stats_modified_values;
        [JsonProperty] private String[] crafting_materials;
        [JsonProperty] private Int32[] crafting_amount;
        [JsonProperty] private String[] crafting_stats;
        [JsonProperty] private Int32[] crafting_stats_amount;

        /// <summary>
        /// These fields have no initializers, so a key absent from the JSON makes its getter return
        /// null.
        /// </summary>
        public String[] Categories { get { return categories; } }
        public String[] StatsModified { get { return stats_modified; } }
        public String[] StatsModifiedValues { get { return stats_modified_values; } }
        public String[] CraftingMaterials { get { return crafting_materials; } }
        public Int32[] CraftingAmount { get { return crafting_amount; } }
        public String[] CraftingStats { get { return crafting_stats; } }
        public Int32[] CraftingStatsAmount { get { return crafting_stats_amount; } }
    }
}
