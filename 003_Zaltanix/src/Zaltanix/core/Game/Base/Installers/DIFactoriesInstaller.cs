/*
 * Zenject installer that binds the chat message factory contract to ChatFactory as one shared
 * instance per container.
 */
namespace Zaltanix.Core.Game.Base.Installers
{
    using zaltanix.corebase;
    using zaltanix.core.game.chat;
    using zaltanix.corebase.Factories;
    using Zenject;

    public class DIFactoriesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IFactory<ChatMessage>>().To<ChatFactory>().AsSingle();
        }
    }
}
