/*
 * Exposes the PooledByTypeController assigned in the inspector to Zenject, so injections receive
 * that exact scene instance instead of a new one.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game {
    public class DIControllerInstaller : MonoInstaller<DIControllerInstaller> {
        public PooledByTypeController pooledByTypeController;

        public override void InstallBindings() {
            Container
                .Bind<PooledByTypeController>()
                .FromInstance(pooledByTypeController);
        }
    }
}
