/*
 * Holds the combined research effects that applicators write and other game code reads. Global
 * effects are plain fields that start neutral: 1 for multipliers, and 0 or false for the
 * probability, the power-up counts and the flags. Per-shop effects live in dictionaries keyed by
 * the shop string from the research template. They are read through getters that return 1 for any
 * shop no applicator has written.
 */
using System.Collections.Generic;

namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchRuntimeModel
    {
        /// <summary>
        /// Internal, so code outside the assembly reads these only through the getters below; empty
        /// until a shop applicator runs.
        /// </summary>
        internal Dictionary<string, double> shopCostMultiplier = new Dictionary<string, double>();
        internal Dictionary<string, double> shopSpeedMultiplier = new Dictionary<string, double>();
        internal Dictionary<string, double> shopEarningsMultiplier = new Dictionary<string, double>();
        /// <summary>
        /// Starts at 0, unlike the multipliers, because its applicator stores level times bonus
        /// with no base of 1.
        /// </summary>
        public float probailityTwoPeopleInside;
        
        public float peopleSpeedMultiplier = 1.0f;
        public float cashierSpeedMutliplier = 1.0f;
        public float cashierCostMultiplier = 1.0f;
        public float salaryReduction = 1.0f;
        public float evolutionMultiplier = 1.0f;
        public float evolutionCostMultiplier = 1.0f;
        public float employeeCostMultiplier = 1.0f;
        public float rewardVipMultiplier = 1.0f;
        public float profitsMultiplier = 1.0f;
        public float moneyVanMultiplier = 1.0f;
        public float offlineMultiplier = 1.0f;
        /// <summary>
        /// Both default to 0 until their applicators run.
        /// </summary>
        public int maxVideoPowerUp;
        public int videoPowerUp;
        public bool generalManagerAvaiable = false;
        public bool qualitySeal = false;
        
        /// <summary>
        /// A missing key yields 1, so an untouched shop's costs are left unscaled; a null shop
        /// would make TryGetValue throw.
        /// </summary>
        public double GetCostMultiplier(string shop)
        {
            double value;
            if (shopCostMultiplier.TryGetValue(shop, out value))
                return value;
            return 1d;
        }
        
        public double GetSpeedMultiplier(string shop)
        {
            double value;
            if (shopSpeedMultiplier.TryGetValue(shop, out value))
                return value;
            return 1d;
        }
        
        public double GetEarningsMultiplier(string shop)
        {
            double value;
            if (shopEarningsMultiplier.TryGetValue(shop, out value))
                return value;
            return 1d;
        }
    }
}
