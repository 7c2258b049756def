/*
 * Registers the quest factories, the two quest warehouses and the quest system.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Frameworks.Quests.Warehouses;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIQuestsSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Each factory builds a runtime object from a static and a dynamic model.
            Container.BindFactory<QuestStaticModel, QuestDynamicModel, Quest, Quest.Factory>();
            Container.BindFactory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup, QuestGroup.Factory>();

            // The interface and concrete bindings share one single instance per type, so the
            // IWarehouse<Quest> injected into QuestsGroupsWarehouse is the same QuestsWarehouse.
            Container.Bind<IWarehouse<Quest>>().To<QuestsWarehouse>().AsSingle();
            Container.Bind<QuestsWarehouse>().AsSingle();

            Container.Bind<IWarehouse<QuestGroup>>().To<QuestsGroupsWarehouse>().AsSingle();
            Container.Bind<QuestsGroupsWarehouse>().AsSingle();

            // NonLazy creates the quest system at startup even if nothing requests it.
            Container.Bind<QuestsSystem>().AsSingle().NonLazy();
        }
    }
}
