using System.Collections.Generic;

namespace Zaltanix.Frameworks.CombatLog.Model {
    public interface ICombatLogEntry {
        string Id { get; set; }
        int Time { get; }
        string OpponentId { get; }
        string OpponentNick { get; }
        int OpponentElo { get; }
        int OpponentLevel { get; }
        string OpponentClanId { get; }
        string OpponentClanName { get; }
        string Context { get; }
        bool IsVictory { get; }
        bool IsDefeat { get; }
        int EloDelta { get; }
        bool IsDefense { get; }
        bool IsAttack { get; }
        bool IsRevenge { get; }
        bool IsRevengeAvailable { get; }
        IEnumerable<string> OpponentClanVisualElements { get; }
        IEnumerable<string> ResourceIds { get; }
        IEnumerable<string> ItemIds { get; }

        void AssociateWith(CombatLogEntryDynamicModel data);
        string GetOpponentClanVisual(string elementId);
        int GetResourceDelta(string resourceId);
        int GetItemDelta(string itemId);
    }
}
