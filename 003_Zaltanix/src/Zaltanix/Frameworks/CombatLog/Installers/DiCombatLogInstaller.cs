/*
 * Zenject installer for the combat log. It binds one shared entry warehouse and one shared
 * CombatLogSystem, each under all of its interfaces and itself. It also registers a factory that
 * makes CombatLogEntry instances for ICombatLogEntry and a factory for refresh calls.
 */
using Zaltanix.Frameworks.CombatLog.Calls;
using Zaltanix.Frameworks.CombatLog.Model;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Frameworks.CombatLog.Warehouses;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Installers {
    public class DiCombatLogInstaller : MonoInstaller {
        public override void InstallBindings() {
            Container.BindAllInterfacesAndSelf<CombatLogEntryWarehouse>()
                .To<CombatLogEntryWarehouse>().AsSingle();
            
            // Combat log entries
            Container
                .BindFactory<ICombatLogEntry, CombatLogEntryFactory>()
                .To<CombatLogEntry>();
            
            Container.BindAllInterfacesAndSelf<CombatLogSystem>()
                .To<CombatLogSystem>().AsSingle();
            
            Container.BindFactory<CallRefreshCombatLog, CallRefreshCombatLog.Factory>();
        }
    }
}
