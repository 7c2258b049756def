using System.Collections.Generic;
using UnityEngine;
using zaltanix.buildings;
using zaltanix.game;
using Zaltanix.Core.Game.Base.Installers;
using Zaltanix.Game;
using Zaltanix.Game.Installers;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Saves;
using Zenject;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The project context's game data and the models over it: the static and dynamic models,
        /// the warehouses, items, characters, players, chests and buildings. The market's data
        /// installer binds the static and dynamic models (the template's own scene keeps DIGameDataInstaller).
        /// </summary>
        private static void AddModelInstallers(GameObject project, List<MonoInstaller> installers)
        {
            DiMarketDataInstaller marketData = project.AddComponent<DiMarketDataInstaller>();
            marketData.saveSystem = Child(project, "SaveSystem").AddComponent<SaveSystem>();
            installers.Add(marketData);
            installers.Add(project.AddComponent<DIWarehousesInstaller>());
            installers.Add(project.AddComponent<DIItemInstaller>());
            installers.Add(project.AddComponent<DICharacterInstaller>());
            installers.Add(project.AddComponent<DIPlayerInstaller>());
            installers.Add(project.AddComponent<DIChestInstaller>());
            installers.Add(project.AddComponent<DIBuildingServiceInstaller>());
            installers.Add(project.AddComponent<DIBuildingInstaller>());
            installers.Add(project.AddComponent<DIBuildingsEventsDispatcher>());
        }

        /// <summary>
        /// The game's enter task that fills the warehouses from the player model once the static
        /// models are in. Not a boot task: the market plays without them, and a fresh player's
        /// model holds only an empty MAIN_PLAYER, with no template to build it from.
        /// </summary>
        private static void AddModelTasks(GameObject tasks, zaltanix.taskmanager.Task statics)
        {
            AddTask<TaskInitWarehouses>(tasks, false, statics);
        }
    }
}
