/*
 * Binds item-related types for Zenject. ItemSystem is shared as a single instance, while
 * ItemDynamicModel, Item and Inventory use the default transient scope, which gives a new object
 * per resolve.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.game {
    public class DIItemInstaller : MonoInstaller<DIItemInstaller> {
        public override void InstallBindings() {
            Container
                .Bind<zaltanix.corebase.ItemDynamicModel>();

            Container
                .Bind<zaltanix.corebase.Item>();

            Container
                .Bind<zaltanix.corebase.ItemSystem>()
                .AsSingle();

            Container
                .Bind<zaltanix.corebase.Inventory>();
        }
    }
}
