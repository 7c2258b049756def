/*
 * Holds one character's per-player saved state, read and written as JSON through Newtonsoft. Level
 * and xp live in UniRx reactive properties that JSON ignores, while the public level and xp
 * properties wrap them. Those properties are still serialized, and setting either one notifies
 * subscribers.
 */
using Newtonsoft.Json;
using UniRx;

namespace zaltanix.core.model.character {

    public class CharacterDynamicModel {
        [JsonProperty] public string id;
        [JsonProperty] public string templateId;
        [JsonProperty] public int fragments;
        [JsonProperty] public int current_health;
        [JsonProperty] public string[] equipped_items;
        [JsonProperty] public string[] inventories;

        [JsonIgnore] public ReactiveProperty<int> rxLevel = new ReactiveProperty<int>();
        public int level {
            get => rxLevel.Value;
            set => rxLevel.Value = value;
        }
        [JsonIgnore] public ReactiveProperty<int> rxXp = new ReactiveProperty<int>();
        public int xp {
            get => rxXp.Value;
            set => rxXp.Value = value;
        }
    }
}
