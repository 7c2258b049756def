/*
 * Registers the friends system as one eagerly created instance and sets up the friend call types
 * with Zenject, both as direct bindings and through factories.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls.friends;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
    internal class DIFriendSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<FriendsSystem>().AsSingle().NonLazy();

            Container.Bind<CallInvite>();
            Container.Bind<CallAccept>();
            Container.Bind<CallRemove>();
            Container.Bind<CallRefresh>();

            // Factories let callers create a fresh call object per request instead of sharing one
            // resolved instance.
            Container.BindFactory<CallInvite, CallInvite.Factory>().NonLazy();
            Container.BindFactory<CallAccept, CallAccept.Factory>().NonLazy();
            Container.BindFactory<CallRemove, CallRemove.Factory>().NonLazy();
            Container.BindFactory<CallCancel, CallCancel.Factory>().NonLazy();
            Container.BindFactory<CallRefresh, CallRefresh.Factory>().NonLazy();
        }
    }
}
