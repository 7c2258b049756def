/*
 * Research kinds are numbered implicitly from zero in declaration order, so FAMILY_MULT is 0 and
 * OFFLINE_DURATION is 18. Renaming a member stops it matching data that names it.
 */
namespace Zaltanix.IdleMarket.PremiumResearch
{
    /// <summary>
    /// Parsed by name from the research data's "type".
    /// </summary>
    public enum eResearchType
    {
        FAMILY_MULT,
        CLIENTS_SPEED,
        SHOP_SPEED_MULT,
        CASHIER_SPEED_MULT,
        SALARY_COST_MULT,
        CASHIER_COST_MULT,
        EVOLUTION_MULT,
        MAX_VIDEO_POWER_UP,
        VIDEO_POWER_UP,
        SHOP_COST_MULT,
        VIP_REWARD_BONUS_MULT,
        GENERAL_MANAGER,
        QUALITY_SEAL,
        SHOP_EARNING_MULT,
        EMPLOYEE_COST_MULT,
        EVOLUTION_COST_MULT,
        PROFITS_MULT,
        MONEY_VAN_MULT,
        OFFLINE_DURATION
    }
}
