/*
 * Warehouse for quest groups. Its ResolveReferences looks up each quest id listed in the group's
 * static data in the injected quest warehouse and stores each quest it finds in the group's Quests
 * map under that quest's Id.
 */
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Frameworks.Quests.Warehouses
{
    public class QuestsGroupsWarehouse : DataWarehouse<QuestGroup>
    {
        [Inject]
        private IWarehouse<global::Zaltanix.Core.Game.Base.Model.Quests.Quest> _questsWarehouse;

        protected override bool ResolveReferences(QuestGroup model)
        {
            bool isReferenceResolved = true;

            // A missing id does not stop the loop. Example: three ids with one missing store two
            // quests and return false.
            for (int i = 0; i < model.Data.quests.Length; i++)
            {
                Core.Game.Base.Model.Quests.Quest quest = _questsWarehouse.Find(model.Data.quests[i]);
                if (quest == null)
                {
                    isReferenceResolved = false;
                    continue;
                }

                model.Quests[quest.Id] = quest;
            }

            return isReferenceResolved;
        }
    }
}
