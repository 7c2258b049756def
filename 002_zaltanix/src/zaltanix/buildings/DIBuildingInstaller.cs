/*
 * Registers building types with Zenject: this installer's own BuildingsController is handed out as
 * the single instance, and the container creates BuildingSystem once.
 */
using UnityEngine;
using Zenject;
using zaltanix.coreserver.controllers;

namespace zaltanix.buildings
{
    public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
    {
        private BuildingsController _buildings = new BuildingsController();
        public override void InstallBindings()
        {
            Container.Bind<Building>();
            Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
            Container.Bind<BuildingSystem>().AsSingle();
        }
    }
}
