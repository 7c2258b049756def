/*
 * Describes one research as Newtonsoft JSON loads it: id, effect type, target shop, category,
 * tier, level cap, bonus per level, price table and in-app fields. It also turns a level into
 * display text. GetDescriptionBonus finds a localized template through the research type and fills
 * it with GetBonusValue's result and the localized shop name. GetBonusValue multiplies level by
 * bonus_per_level. Video power-up types are floored and shown as a short time, and every other
 * listed type is shown as a rounded percentage.
 */
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Newtonsoft.Json;
using UnityEngine;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchStaticModel
    {
        /// <summary>
        /// Named values for the tier field.
        /// </summary>
        public const int TIER_COMMON = 0;
        public const int TIER_SPECIAL = 1;
        public const int TIER_COLLECTOR = 2;

        [JsonProperty] public string id;
        [JsonProperty] public eResearchType type;
        [JsonProperty] public string shop;
        [JsonProperty] public string category;
        [JsonProperty] public int category_index;
        [JsonProperty] public int tier;

        [JsonProperty] public string icon;
        [JsonProperty] public string bonus_icon;
        [JsonProperty] public int max_level;
        [JsonProperty] public float bonus_per_level;
        
        [JsonProperty] public double[][] prices;
        /// <summary>
        /// The first row of prices; reading it throws if prices is null or has no rows.
        /// </summary>
        [JsonIgnore] public double[] TokensNeeded => prices[0];

        [JsonProperty] public bool show_in_menu;
        [JsonProperty] public bool is_in_app;
        [JsonProperty] public string in_app;

        public string GetDescriptionBonus(int level)
        {
            // The key is the enum name upper-cased plus a suffix, so type SHOP_SPEED_MULT looks up
            // SHOP_SPEED_MULT_DESC in the RESEARCHES group.
            string descriptionTranslationKey = type.ToString().ToUpper() + "_DESC";
            string description = Language.Get(descriptionTranslationKey, "RESEARCHES");

            string translatedShop = "";
            // The literal "none" marks a research with no shop; the shop placeholder is then
            // filled with an empty string.
            if (shop != "none")
            {
                translatedShop = Language.Get(shop, "SHOPS").ToLower();
            }

            // The template's {0} receives the bonus without symbols and {1} the lower-cased shop
            // name; a template without placeholders simply ignores them.
            return string.Format(description, 
                GetBonusValue(level), 
                translatedShop);
        }
        
        public string GetBonusValue(int level, bool withSimbols = false)
        {
            // For example, level 3 at bonus 0.05 gives 0.15, which the percentage branch shows as
            // "15", or "+15%" with symbols.
            float unitlessValue = level * bonus_per_level;
            string value = "";
            switch (type)
            {
                case eResearchType.MAX_VIDEO_POWER_UP:
                case eResearchType.VIDEO_POWER_UP:
                    // Level 2 at bonus 30 gives 60, floored to an int and passed to the short time
                    // formatter, with a leading "+" when symbols are on.
                    value = ((int) System.Math.Floor(unitlessValue)).ToShortReadableTime();
                    if (withSimbols) value = "+" + value;
                    break;
                case eResearchType.CLIENTS_SPEED:
                case eResearchType.SHOP_SPEED_MULT:
                case eResearchType.CASHIER_SPEED_MULT:
                case eResearchType.FAMILY_MULT:
                case eResearchType.SALARY_COST_MULT:
                case eResearchType.CASHIER_COST_MULT:
                case eResearchType.EVOLUTION_MULT:
                case eResearchType.SHOP_COST_MULT:
                case eResearchType.VIP_REWARD_BONUS_MULT:
                case eResearchType.GENERAL_MANAGER:
                case eResearchType.QUALITY_SEAL:
                case eResearchType.SHOP_EARNING_MULT:
                case eResearchType.EMPLOYEE_COST_MULT:
                case eResearchType.EVOLUTION_COST_MULT:
                case eResearchType.MONEY_VAN_MULT:
                case eResearchType.OFFLINE_DURATION:
                    // The fraction is scaled by 100 and rounded to the nearest int before
                    // dot-separated formatting; the flag types use this branch too.
                    value = Mathf.RoundToInt(unitlessValue * 100).ToDotSeparated();
                    if (withSimbols) value = "+" + value + "%";
                    break;
                // An unlisted type is logged and produces an empty string rather than throwing.
                default:
                    Debug.LogError("GetProgressValue not defined for the type " + type);
                    break;
            }

            return value;
        }
    }
}
