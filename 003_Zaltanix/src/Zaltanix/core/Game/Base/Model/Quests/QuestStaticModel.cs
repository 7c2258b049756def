/*
 * Quest template read by Quest; the goal arrays are indexed together per goal, and reward_resource
 * pairs with reward_amount by index.
 */
namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestStaticModel
    {
        public string id;
        public bool resolved_at_server;
        public string description;

        public string[] reward_resource;
        public int[] reward_amount;

        public string[] goal_check;
        public string[] goal_context;
        public string[] goal_parameter;
        public int[] goal_value;
        public double[] goal_value_float;
        public string reward_gacha;
        public string reward_chest;
        public int xp;
    }
}
