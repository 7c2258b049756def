/*
 * Registers the game's static and dynamic data models with Zenject, creating each eagerly through
 * NonLazy. The interface bindings use FromResolve or To so that every request gets a
 * GameStaticModel or GameDynamicModel from this container, and the dynamic model is also reachable
 * under the "localplayer" id.
 */
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using UnityEngine;
using Zenject;

namespace Zaltanix.Game
{
    public class DIGameDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<zaltanix.corebase.IGameStaticModel>().To<GameStaticModel>().FromResolve();
            Container.Bind<GameStaticModel>().AsSingle().NonLazy();

            Container.Bind<GameDynamicModel>().WithId("localplayer").AsSingle().NonLazy();
            // Without an id it is the same single instance as the "localplayer" one.
            Container.Bind<GameDynamicModel>().AsSingle();

            Container.Bind<zaltanix.corebase.IGameDynamicModel>().WithId("localplayer").To<GameDynamicModel>().AsSingle().NonLazy();
            // The untagged interface resolves through the untagged GameDynamicModel binding above.
            Container.Bind<zaltanix.corebase.IGameDynamicModel>().To<GameDynamicModel>().FromResolve();
        }
    }
}
