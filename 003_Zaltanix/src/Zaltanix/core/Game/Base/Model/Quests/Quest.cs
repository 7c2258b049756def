/*
 * Combines a quest's static template with its per-player dynamic data into one model. The
 * constructor copies the template's goal checks and converts its goal context strings to EContext
 * once, while other goal and reward values are read from the template on demand. Indexed getters
 * treat the goal and reward arrays as parallel, and each returns a neutral default for an
 * out-of-range index instead of throwing. Completion and claim flags write through to the dynamic
 * data, whose reactive properties notify listeners.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    using Zaltanix.Frameworks.MVC;

    public class Quest : IModel
    {
        public string Id
        {
            get => Data.id;
            set => Data.id = value;
        }

        // Static Data
        public QuestStaticModel Template { get; private set; }

        // Dynamic Data
        public QuestDynamicModel Data { get; private set; }

        /// <summary>
        /// For a template id "Q7" this yields "Q7_DEFINITION".
        /// </summary>
        public string DefinitionKey => Template.id + "_DEFINITION";

        public string[] GoalCheck { get; private set; }
        public EContext[] GoalContext { get; private set; }

        public int StartTime
        {
            get => Data.start_time;
            set => Data.start_time = value;
        }

        public bool IsCompleted
        {
            get => Data.is_completed;
            set => Data.is_completed = value;
        }

        public bool IsClaimed
        {
            get => Data.is_claimed;
            set => Data.is_claimed = value;
        }

        public bool IsCheckedInServer => Template.resolved_at_server;

        /// <summary>
        /// Always the inverse of IsCheckedInServer, both read from resolved_at_server.
        /// </summary>
        public bool IsCheckedInClient => !Template.resolved_at_server;

        /// <summary>
        /// Counts reward_resource only; reward_amount is indexed separately and may differ in
        /// length.
        /// </summary>
        public int RewardsCount => Template.reward_resource.Length;
        public int ChecksCount => Template.goal_check.Length;

        public string RewardGachaId => Template.reward_gacha;
        public string RewardChestId => Template.reward_chest;

        /// <summary>
        /// The literal "none" is treated like an empty id.
        /// </summary>
        public bool HasRewardGacha => !string.IsNullOrEmpty(Template.reward_gacha) && Template.reward_gacha != "none";

        public Quest(QuestStaticModel template, QuestDynamicModel data)
        {
            Template = template;
            Data = data;

            // A null goal_check or goal_context in the template throws here, so both must be
            // present even when empty.
            GoalCheck = new string[template.goal_check.Length];

            for (var i = 0; i < template.goal_check.Length; i++)
            {
                GoalCheck[i] = template.goal_check[i];
            }

            // Each context string goes through ToEnum with NONE as its fallback value.
            GoalContext = new EContext[template.goal_context.Length];

            for (var i = 0; i < template.goal_context.Length; i++)
            {
                GoalContext[i] = template.goal_context[i].ToEnum(EContext.NONE);
            }
        }

        public bool GetIsServerQuest()
        {
            return Template.resolved_at_server;
        }

        public string GetResourceRewardId(int index = 0)
        {
            // With two rewards, index 2 or -1 gives "none" here, and GetResourceRewardAmount
            // returns 0 for them.
            return index < 0 || index >= Template.reward_resource.Length ? "none" : Template.reward_resource[index];
        }

        public int GetResourceRewardAmount(int index = 0)
        {
            return index < 0 || index >= Template.reward_amount.Length ? 0 : Template.reward_amount[index];
        }

        public string GetCheckType(int index)
        {
            return index < 0 || index >= GoalCheck.Length ? "none" : GoalCheck[index];
        }

        public EContext GetContext(int index)
        {
            return index < 0 || index >= GoalContext.Length ? EContext.NONE : GoalContext[index];
        }

        public string GetParameter(int index)
        {
            // The range check guards the index only; a null goal_parameter array still throws.
            return index < 0 || index >= Template.goal_parameter.Length ? string.Empty : Template.goal_parameter[index];
        }

        public int GetTargetValue(int index)
        {
            return index < 0 || index >= Template.goal_value.Length ? 0 : Template.goal_value[index];
        }

        public double GetTargetValueDouble(int index = 0)
        {
            return index < 0 || index >= Template.goal_value_float.Length ? 0 : Template.goal_value_float[index];
        }

        /// <summary>
        /// Reads the dynamic data, unlike the target getters, which read the template.
        /// </summary>
        public int GetInitialValue(int index)
        {
            return index < 0 || index >= Data.goal_start_amount.Length ? 0 : Data.goal_start_amount[index];
        }

        public float GetProgress(int index)
        {
            return index < 0 || index >= Data.progress.Length ? 0f : Data.progress[index];
        }

        public string GetVisualProgress(int index)
        {
            return index < 0 || index >= Data.visual_progress.Length ? "" : Data.visual_progress[index];
        }

        public enum EContext
        {
            NONE,
            GLOBAL,
            LOCAL,
            QUEST,
            CURRENT_LEVEL_SUM,
            TOTAL_ACCUMULATED,
        }

        /// <summary>
        /// Zenject factory whose Create takes a static and a dynamic model, in that order, and
        /// returns a Quest.
        /// </summary>
        public class Factory : Factory<QuestStaticModel, QuestDynamicModel, Quest>
        {
        }
    }
}
