using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

public class DIMessageBusInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // Only MessageBusController receives a plain MessageBus here. Zenject prefers conditional
        // bindings, so the controller is never injected into itself.
        Container.Bind<IMessageBus>().To<MessageBus>().WhenInjectedInto<MessageBusController>().NonLazy();
        Container.Bind<IMessageBus>().To<MessageBusController>().AsSingle().NonLazy();
        Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBusController>().AsSingle();
    }
}
