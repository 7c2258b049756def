/*
 * Gives access to combat log entries kept in an injected warehouse and can ask the server for a
 * refresh. RefreshData creates a refresh call and turns its success and failure callbacks into
 * true and false on an optional reply callback; it does not write to the warehouse itself.
 * FindEntries lazily filters the warehouse with three independent filters, and an entry must pass
 * all of them. The default filter values let every entry through.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.CombatLog.Calls;
using Zaltanix.Frameworks.CombatLog.Model;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public class CombatLogSystem : ICombatLogSystem
    {
        [Inject]
        private IWarehouse<ICombatLogEntry> _combatLogEntries;

        [Inject]
        private CallRefreshCombatLog.Factory _refreshCallFactory;

        /// <summary>
        /// onServerReply is optional; when it is null the call runs without reporting back.
        /// </summary>
        public void RefreshData(Action<bool> onServerReply = null)
        {
            var call = _refreshCallFactory.Create();

            call.Call(
                (CallBase a) =>
                {
                    if (onServerReply != null)
                    {
                        onServerReply(true);
                    }
                },
                (CallBase a) =>
                {
                    if (onServerReply != null)
                    {
                        onServerReply(false);
                    }
                }
            );
        }
        
        /// <summary>
        /// Runs as an iterator, so filtering happens during enumeration against the warehouse
        /// contents at that moment. For example, Defeat plus Defense yields only losses suffered
        /// while defending.
        /// </summary>
        public IEnumerable<ICombatLogEntry> FindEntries(string contextFilter = "", EVictoryFilter victoryFilter = EVictoryFilter.None, ETypeFilter typeFilter = ETypeFilter.None)
        {
            foreach (var entry in _combatLogEntries)
            {
                bool isValidContext = IsValidContext(entry, contextFilter);
                bool isValidVictory = IsValidVictory(entry, victoryFilter);
                bool isValidType = IsValidType(entry, typeFilter);

                if (isValidContext && isValidVictory && isValidType)
                {
                    yield return entry;
                }
            }
        }

        private static bool IsValidContext(ICombatLogEntry entry, string context)
        {
            // A null or empty context matches every entry.
            if (string.IsNullOrEmpty(context))
            {
                return true;
            }
            
            return entry.Context == context;
        }

        private static bool IsValidVictory(ICombatLogEntry entry, EVictoryFilter victoryFilter)
        {
            switch (victoryFilter)
            {
                case EVictoryFilter.Victory:
                    return entry.IsVictory;

                case EVictoryFilter.Defeat:
                    return !entry.IsVictory;
            }
            
            // None, or any other enum value, passes every entry.
            return true;
        }

        private static bool IsValidType(ICombatLogEntry entry, ETypeFilter typeFilter)
        {
            switch (typeFilter)
            {
                case ETypeFilter.Attack:
                    // Attack is read as "not defense", matching the entry's own IsAttack.
                    return !entry.IsDefense;
                
                case ETypeFilter.Defense:
                    return entry.IsDefense;
            }
            
            return true;
        }
    }
}
