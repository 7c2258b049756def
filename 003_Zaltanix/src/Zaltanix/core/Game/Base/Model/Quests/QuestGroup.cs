/*
 * Pairs a quest group template, which supplies schedule and manager settings, with its dynamic
 * data, which supplies the player's own start and refresh times.
 */
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    using global::System.Collections.Generic;
    using Zaltanix.Frameworks.MVC;

    public class QuestGroup : IModel
    {
        public string Id
        {
            get => Data.id;
            set => Data.id = value;
        }

        // Static Data
        public QuestGroupStaticModel Template { get; private set; }

        // Dynamic Data
        public QuestGroupDynamicModel Data { get; private set; }

        public int StartTime => Template.start_date;
        public int EndTime => Template.end_date;
        public bool ActiveOnRegister => Template.active_on_register;
        public int ActiveQuests => Template.active_quests;
        public string ManagerId => Template.manager;

        public string ManagerParameter => Template.manager_parameter;

        /// <summary>
        /// These read the dynamic dates, while StartTime and EndTime above read the template's
        /// dates.
        /// </summary>
        public int StartedTime => Data.start_date;
        public int RefreshTime => Data.end_date;
        public IDictionary<string, Quest> Quests { get; private set; }

        public QuestGroup(QuestGroupStaticModel template, QuestGroupDynamicModel data)
        {
            Template = template;
            Data = data;
            // The map starts empty; data.quests only sets its capacity, so it must be non-null.
            Quests = new Dictionary<string, Quest>(data.quests.Length);
        }

        /// <summary>
        /// Zenject factory taking the template, then the dynamic model.
        /// </summary>
        public class Factory : Factory<QuestGroupStaticModel, QuestGroupDynamicModel, QuestGroup>
        {
        }
    }
}
