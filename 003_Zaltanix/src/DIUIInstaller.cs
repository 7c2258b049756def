/*
 * Registers the inspector-assigned UI settings asset and menu controller as single shared
 * instances in the container.
 */
using UnityEngine;
using Zenject;

using zaltanix.ui;

public class DIUIInstaller : MonoInstaller
{
    public UISettings settings;
    public MenuController menuController;

    public override void InstallBindings()
    {
        Container.Bind<UISettings>().FromInstance(settings).AsSingle();
        Container.Bind<MenuController>().FromInstance(menuController).AsSingle();

    }
}
