/*
 * Holds the quest group key, the money reward id and the statistic names quests track; the helpers
 * build per-zone statistic keys by appending a zone name to a fixed prefix.
 */
namespace Zaltanix.IdleMarket.Quests
{
    public class QuestConstants
    {
        /// <summary>
        /// QuestController uses this key both to find the quest group and as the group sent with
        /// claim calls.
        /// </summary>
        public const string GAME_QUEST_GROUP = "MARKET_QUESTS";
        /// <summary>
        /// A quest whose reward resource id equals this gets a money prize in its progress model;
        /// any other reward gets 0.
        /// </summary>
        public const string MONEY_RESOURCE = "gold";

        public const string BUILD_PREFIX = "BUILD_";
        public const string REACHLEVEL_PREFIX = "REACHLEVEL_";
        public const string REACHPARKING_LEVEL = "REACHPARKING_LEVEL";
        public const string ATTENDED_CUSTOMERS_PREFIX = "ATTENDEDCUSTOMERS_";
        public const string TRUCKS_COLLECTED = "TRUCKS_COLLECTED";
        public const string REACH_EVOLUTION = "REACH_EVOLUTION";
        public const string REACH_MONEY = "REACH_MONEY";

        /// <summary>
        /// Built from BUILD_PREFIX, so every cabin build key also starts with BUILD_; zone A gives
        /// BUILD_CABIN_A.
        /// </summary>
        public const string BUILD_CABIN_PREFIX = BUILD_PREFIX + "CABIN_";

        public static string GetBuildStatistic(string zone)
        {
            return BUILD_PREFIX + zone;
        }

        public static string GetReachLevelStatistic(string zone)
        {
            return REACHLEVEL_PREFIX + zone;
        }

        public static string GetAttendedCustomerStatistic(string zone)
        {
            return ATTENDED_CUSTOMERS_PREFIX + zone;
        }
        
        public static string GetBuildCabinStatistic(string zone)
        {
            return BUILD_CABIN_PREFIX + zone;
        }
    }
}
