/*
 * Turns premium research data into gameplay modifiers in two ways. Initialize maps each research
 * type to an applicator object and injects it; RefreshResearch(string) looks up a research in the
 * local player's dynamic model, resolves its static template and hands both to that type's
 * applicator. RefreshAll and RefreshResearch(UDataResearch) work without applicators: they compute
 * each multiplier from level times bonus_per_level and write it straight into the shared
 * PremiumResearchRuntimeModel. Initialize must run before the string overload, because that
 * overload reads the applicator dictionary Initialize creates.
 */
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.PremiumResearch.Applicators;
using zaltanix.coreserver.calls;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;


namespace Zaltanix.IdleMarket.PremiumResearch
{
    public class PremiumResearchController
    {
        [Inject] private UMgrResearch mgrResearch;
        [Inject] private MarketSystem _marketSystem;
        /// <summary>
        /// Shared runtime model that RefreshResearch(UDataResearch) writes every computed
        /// multiplier and flag into.
        /// </summary>
        [Inject] private PremiumResearchRuntimeModel researchModel;
        /// <summary>
        /// Bound under the "localplayer" id, so research lookups use the local player's dynamic
        /// data.
        /// </summary>
        [Inject(Id = "localplayer")] private MarketGameDynamicModel _gameDynamicModel;
        [Inject] private MarketGameStaticModel _gameStaticModel;
        [Inject] private DiContainer _container;

        /// <summary>
        /// Keyed by research type with one applicator per type; it stays null until Initialize
        /// runs.
        /// </summary>
        private Dictionary<eResearchType, ApplicatorBase> _researhApplicator;


        public void Initialize()
        {
            _researhApplicator = new Dictionary<eResearchType, ApplicatorBase>
            {
                { eResearchType.FAMILY_MULT, new ApplicatorFamilyMult() },
                { eResearchType.CLIENTS_SPEED, new ApplicatorClientsSpeed() },
                { eResearchType.SHOP_SPEED_MULT, new ApplicatorShopSpeed() },
                { eResearchType.CASHIER_SPEED_MULT, new ApplicatorCashierSpeed() },
                { eResearchType.SALARY_COST_MULT, new ApplicatorSalaryCost() },
                { eResearchType.CASHIER_COST_MULT, new ApplicatorCashierCost() },
                { eResearchType.EVOLUTION_MULT, new ApplicatorEvolutionMult() },
                { eResearchType.MAX_VIDEO_POWER_UP, new ApplicatorMaxVideoPowerUp() },
                { eResearchType.VIDEO_POWER_UP, new ApplicatorVideoPowerUp() },
                { eResearchType.SHOP_COST_MULT, new ApplicatorShopCost() },
                { eResearchType.VIP_REWARD_BONUS_MULT, new ApplicatorRewardVIP() },
                { eResearchType.GENERAL_MANAGER, new ApplicatorGeneralManager() },
                { eResearchType.QUALITY_SEAL, new ApplicatorQualitySeal() },
                { eResearchType.SHOP_EARNING_MULT, new ApplicatorShopEarnings() },
                { eResearchType.EMPLOYEE_COST_MULT, new ApplicatorEmployeeCost() },
                { eResearchType.EVOLUTION_COST_MULT, new ApplicatorEvolutionCost() },
                { eResearchType.PROFITS_MULT, new ApplicatorProfits() },
                { eResearchType.MONEY_VAN_MULT, new ApplicatorMoneyVan() },
                { eResearchType.OFFLINE_DURATION, new ApplicatorOfflineDuration() },
            };

            foreach (var value in _researhApplicator.Values)
            {
                // The applicators are created with new, so their own injected fields are only
                // filled once they pass through the container here.
                _container.Inject(value);
            }
        }
        /// <summary>
        /// Recomputes every research that mgrResearch.LoopData passes to the callback, each through
        /// the UDataResearch overload; the callback returns false for every item.
        /// </summary>
        public void RefreshAll()
        {
            mgrResearch.LoopData((item, ind, total) =>
            {
                RefreshResearch(item);
                return false;
            });
        }

        /// <summary>
        /// Both lookups log an error and return without applying anything, so an unknown id or an
        /// unmapped type leaves the earlier modifiers in place.
        /// </summary>
        public void RefreshResearch(string dynamicId)
        {
            if (_gameDynamicModel.premiumResearches.ContainsKey(dynamicId))
            {
                var researchDynamic = _gameDynamicModel.premiumResearches[dynamicId];
                // The dynamic record supplies only the template id; the research type comes from
                // the static template.
                var researchStatic = _gameStaticModel.GetResearch(researchDynamic.templateId);
                if (_researhApplicator.TryGetValue(researchStatic.type, out var applicator))
                {
                    applicator.Apply(researchDynamic, researchStatic);
                }
                else
                {
                    Debug.LogError("Applicator not found for dynamic research " + dynamicId + " with type " + researchStatic.type.ToString());
                }
            }
            else
            {
                Debug.LogError("Research with id " + dynamicId + " not found in dynamic data");
            }
        }
        /// <summary>
        /// Each value comes from the player's level times bonus_per_level: bonuses add to 1 and
        /// reductions subtract from 1. With level 3 and bonus 0.1, a bonus gives 1 + 0.3 = 1.3 and
        /// a reduction gives 1 - 0.3 = 0.7. A type with no case leaves the model unchanged.
        /// </summary>
        public void RefreshResearch(UDataResearch dataResearch)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException when the type string
            // names no eResearchType member.
            eResearchType type = (eResearchType)Enum.Parse(typeof(eResearchType), dataResearch.type);
            // The level comes from DataManager, keyed by the research id, not from the dynamic
            // research model.
            float level = DataManager.GetLevel(dataResearch.id);
            switch (@type)
            {
                case eResearchType.CLIENTS_SPEED:
                    researchModel.peopleSpeedMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.SHOP_SPEED_MULT:
                    // Speed research lowers the factor; with level 4 and bonus 0.25 the factor
                    // would be 0, so the guard below rejects it.
                    double shopSpeedMult = (1 - (level * dataResearch.bonus_per_level));
                    if (shopSpeedMult <= 0)
                    {
                        Debug.LogError("Setting shop speed below 0, this is an error");
                        // This break leaves the switch, so the shop keeps its previous multiplier
                        // and its visuals are not refreshed.
                        break;
                    }
                    // Stored per shop, so each shop research changes only its own zone's entry.
                    researchModel.shopSpeedMultiplier[dataResearch.shop] = shopSpeedMult;
                    // When no MarketSystem is injected, only the model is updated and the visual
                    // refresh is skipped.
                    if (_marketSystem != null)
                    {
                        _marketSystem.RefreshZoneVisuals(dataResearch.shop);
                    }
                    break;
                case eResearchType.CASHIER_SPEED_MULT:
                    researchModel.cashierSpeedMutliplier = (float)(1.0 + level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.FAMILY_MULT:
                    // A probability, not a multiplier, so it starts from 0 instead of 1; level 2
                    // with bonus 0.05 gives 0.1.
                    researchModel.probailityTwoPeopleInside = dataResearch.bonus_per_level * level;
                    break;
                case eResearchType.SALARY_COST_MULT:
                    researchModel.salaryReduction = 1 - (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.CASHIER_COST_MULT:
                    researchModel.cashierCostMultiplier = 1 - (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.EVOLUTION_MULT:
                    researchModel.evolutionMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.MAX_VIDEO_POWER_UP:
                    // Truncated to a whole count; level 5 with bonus 0.3 gives 1.5, stored as 1.
                    researchModel.maxVideoPowerUp = Mathf.FloorToInt(level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.VIDEO_POWER_UP:
                    researchModel.videoPowerUp = Mathf.FloorToInt(level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.SHOP_COST_MULT:
                    researchModel.shopCostMultiplier[dataResearch.shop] = 1f - (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.VIP_REWARD_BONUS_MULT:
                    researchModel.rewardVipMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.GENERAL_MANAGER:
                    // Unlock-style research: any call sets the flag regardless of level, and
                    // nothing here ever sets it back to false.
                    researchModel.generalManagerAvaiable = true;
                    break;
                case eResearchType.QUALITY_SEAL:
                    researchModel.qualitySeal = true;
                    break;
                case eResearchType.SHOP_EARNING_MULT:
                    // Additive like the other bonuses, so the guard below only trips when
                    // bonus_per_level is negative enough to reach 0.
                    double shopEarningMult = 1 + (level * dataResearch.bonus_per_level);
                    if (shopEarningMult <= 0)
                    {
                        Debug.LogError("Setting shop earnings below 0, this is an error");
                        break;
                    }
                    researchModel.shopEarningsMultiplier[dataResearch.shop] = shopEarningMult;
                    if (_marketSystem != null)
                    {
                        _marketSystem.RefreshZoneVisuals(dataResearch.shop);
                    }
                    break;
                case eResearchType.EMPLOYEE_COST_MULT:
                    researchModel.employeeCostMultiplier = 1 - (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.EVOLUTION_COST_MULT:
                    researchModel.evolutionCostMultiplier = 1 - (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.PROFITS_MULT:
                    researchModel.profitsMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.MONEY_VAN_MULT:
                    researchModel.moneyVanMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
                case eResearchType.OFFLINE_DURATION:
                    researchModel.offlineMultiplier = 1 + (level * dataResearch.bonus_per_level);
                    break;
            }
        }
    }
}
