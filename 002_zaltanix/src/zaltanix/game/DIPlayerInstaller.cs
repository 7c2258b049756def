/*
 * Binds Player to itself in Zenject with the default transient scope.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.game {
    public class DIPlayerInstaller : MonoInstaller<DIPlayerInstaller> {
        public override void InstallBindings() {
            Container
                .Bind<zaltanix.corebase.Player>();
        }
    }
}
