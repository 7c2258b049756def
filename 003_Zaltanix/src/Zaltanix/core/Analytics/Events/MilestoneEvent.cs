/*
 * Analytics milestone whose id also serves as the PlayerPrefs key recording whether it was sent.
 */
using UnityEngine;

namespace Zaltanix.Core.Analytics.Events {
    public class MilestoneEvent : IEvent {
        public readonly string id;
        public readonly string name;
        public readonly string[] categories;
        public readonly float value;

        public bool HasBeenSentBefore {
            // A missing key reads as 0, so a milestone that was never sent reports false.
            get { return PlayerPrefs.GetInt(id) == 1; }
            set { PlayerPrefs.SetInt(id, value ? 1 : 0); }
        }

        /// <summary>
        /// Example: name win, categories pvp and ranked, and value 3 give name win_3 and id
        /// pvp/ranked/win_3; null categories throws.
        /// </summary>
        public MilestoneEvent(string name, string[] categories, float value) {
            this.name = name + "_" + value;
            this.categories = categories;
            this.value = value;

            id = string.Empty;
            for (int i = 0; i < this.categories.Length; i++)
                id += this.categories[i] + "/";
            id += this.name;
        }
    }
}
