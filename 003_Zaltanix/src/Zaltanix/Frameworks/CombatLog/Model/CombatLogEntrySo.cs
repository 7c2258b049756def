/*
 * CombatLogEntry is a read-only view over a mutable CombatLogEntryDynamicModel record that is
 * attached after construction through AssociateWith. Every property reads straight through Data,
 * so a property read before association throws NullReferenceException. The defeat and attack flags
 * are plain negations of the stored victory and defense booleans. The dictionary-backed getters
 * return fallback values for missing keys instead of throwing.
 */
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Model {
    public class CombatLogEntry : ICombatLogEntry, IModel {
        /// <summary>
        /// Set only by AssociateWith, which stores the reference passed in, so later changes to
        /// that record show through these properties.
        /// </summary>
        public CombatLogEntryDynamicModel Data { get; private set; }

        /// <summary>
        /// The only settable property; it writes into the shared record.
        /// </summary>
        public string Id {
            get { return Data.id; }

            set { Data.id = value; }
        }

        public int Time {
            get { return Data.time; }
        }

        public string OpponentId {
            get { return Data.opponentId; }
        }

        public string OpponentNick {
            get { return Data.opponentNick; }
        }

        public int OpponentElo {
            get { return Data.opponentElo; }
        }

        public int OpponentLevel {
            get { return Data.opponentLevel; }
        }

        public string OpponentClanId {
            get { return Data.opponentClanId; }
        }

        public string OpponentClanName {
            get { return Data.opponentClanName; }
        }

        public string Context {
            get { return Data.context; }
        }

        public bool IsVictory {
            get { return Data.isVictory; }
        }

        /// <summary>
        /// Defined as the negation of isVictory, so every entry counts as exactly one of victory or
        /// defeat.
        /// </summary>
        public bool IsDefeat {
            get { return !Data.isVictory; }
        }

        public int EloDelta {
            get { return Data.eloDelta; }
        }

        public bool IsDefense {
            get { return Data.isDefense; }
        }

        /// <summary>
        /// Likewise the negation of isDefense: an entry is always either an attack or a defense.
        /// </summary>
        public bool IsAttack {
            get { return !Data.isDefense; }
        }

        public bool IsRevenge {
            get { return Data.isRevenge; }
        }

        public bool IsRevengeAvailable {
            get { return Data.isRevengeAvailable; }
        }

        /// <summary>
        /// Only the keys are exposed; the values are read per key through the getters below.
        /// </summary>
        public IEnumerable<string> OpponentClanVisualElements {
            get { return Data.opponentClanVisuals.Keys; }
        }

        public IEnumerable<string> ResourceIds {
            get { return Data.resourceDeltas.Keys; }
        }

        public IEnumerable<string> ItemIds {
            get { return Data.itemDeltas.Keys; }
        }
        
        /// <summary>
        /// Virtual, so subclasses can extend what happens on association.
        /// </summary>
        public virtual void AssociateWith(CombatLogEntryDynamicModel data) {
            Data = data;
        }

        /// <summary>
        /// A missing key logs a warning and returns an empty string, so callers cannot tell a
        /// missing element from an empty value.
        /// </summary>
        public string GetOpponentClanVisual(string elementId) {
            string result;
            if (!Data.opponentClanVisuals.TryGetValue(elementId, out result)) {
                Debug.LogWarning($"No visual element {elementId} found in combat log entry {Id} for the opponents clan.");
                return string.Empty;
            }
            return result;
        }

        /// <summary>
        /// A missing resource returns 0, the same as an explicit zero delta; GetItemDelta behaves
        /// the same way.
        /// </summary>
        public int GetResourceDelta(string resourceId) {
            int result;
            if (!Data.resourceDeltas.TryGetValue(resourceId, out result)) {
                return 0;
            }
            return result;
        }

        public int GetItemDelta(string itemId) {
            int result;
            if (!Data.itemDeltas.TryGetValue(itemId, out result)) {
                return 0;
            }
            return result;
        }
    }

    /// <summary>
    /// A plain record with public fields. The constructor creates the three dictionaries, so the
    /// lookups above start with empty maps rather than null ones.
    /// </summary>
    public class CombatLogEntryDynamicModel {
        public string id;
        public int time;
        public string opponentId;
        public string opponentNick;
        public int opponentElo;
        public int opponentLevel;
        public string opponentClanId;
        public string opponentClanName;
        public IDictionary<string, string> opponentClanVisuals;

        public string context;
        public bool isVictory;
        public int eloDelta;
        public IDictionary<string, int> resourceDeltas;
        public IDictionary<string, int> itemDeltas;

        public bool isDefense;

        public bool isRevenge;
        public bool isRevengeAvailable;

        public CombatLogEntryDynamicModel() {
            opponentClanVisuals = new Dictionary<string, string>();
            resourceDeltas = new Dictionary<string, int>();
            itemDeltas = new Dictionary<string, int>();
        }
    }

    ///<summary>Factory used to create a new <c>ICombatLogEntry</c>.</summary>
    public class CombatLogEntryFactory : Factory<ICombatLogEntry> { }
}
