/*
 * Read-only character template loaded from JSON: identity, rarity, level cap, evolution
 * requirements, experience thresholds, and the HP range with the names of its leveling curves.
 * Array fields are private or internal and exposed only through getters that return clones, so
 * callers cannot change the shared template. When evolution_resources is absent,
 * EvolutionResources returns a new ten-element array of nulls.
 */
using Newtonsoft.Json;

namespace zaltanix.core.model.character {

    public class CharacterStaticModel {
        [JsonProperty] public readonly string id;
        [JsonProperty] public readonly string name;
        [JsonProperty] public readonly string view;
        [JsonProperty] public readonly int rarity;
        [JsonProperty] public readonly int max_level;
        [JsonProperty] private string[] evolution_items;
        public string[] EvolutionItems => (string[])evolution_items.Clone();
        [JsonProperty] internal int[] evolution_quantity;
        public int[] EvolutionQuantity => (int[])evolution_quantity.Clone();
        [JsonProperty] internal string[] evolution_resources;
        public string[] EvolutionResources => evolution_resources == null ? new string[10] : (string[])evolution_resources.Clone();
        [JsonProperty] internal int[] evolution_amounts;
        public int[] EvolutionAmount => (int[])evolution_amounts.Clone();
        [JsonProperty] public readonly string evolution_target;
        [JsonProperty] private int[] experience_required;
        public int[] ExperienceRequired => (int[])experience_required.Clone();
        [JsonProperty] public readonly string exp_curve;
        [JsonProperty] private int[] hp;
        /// <summary>
        /// Character reads this as a two-value range, with index 0 as the lower bound and index 1
        /// as the upper.
        /// </summary>
        public int[] HP => (int[])hp.Clone();
        [JsonProperty] public readonly string hp_curve;
    }
}
