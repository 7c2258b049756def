/*
 * Warehouse of combat log entries whose reference-resolution hook returns true for every entry.
 */
using zaltanix.corebase;
using Zaltanix.Frameworks.CombatLog.Model;

namespace Zaltanix.Frameworks.CombatLog.Warehouses {

    public class CombatLogEntryWarehouse : DataWarehouse<ICombatLogEntry> {
        protected override bool ResolveReferences(ICombatLogEntry model) {
            return true;
        }
    }

}
