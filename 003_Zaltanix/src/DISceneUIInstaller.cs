/*
 * Registers the scene's inspector-assigned menu provider and popup background as single shared
 * instances for injection.
 */
using zaltanix.ui;
using UnityEngine;
using Zenject;

public class DISceneUIInstaller : MonoInstaller
{
    public MenuProvider menuProvider;
    public PopupBackground popupBackground;

    public override void InstallBindings()
    {


        Container.Bind<MenuProvider>().FromInstance(menuProvider).AsSingle();
        Container.Bind<PopupBackground>().FromInstance(popupBackground).AsSingle();

    }
}
