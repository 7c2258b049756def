/*
 * Works out a zone's prices, earnings, speeds, staff and queue sizes from its static data and its
 * saved progress. The constructor copies the zone's identity fields from the static model and
 * keeps references to the market, premium research and server clock. No figure is cached: each one
 * is computed on every read from the static curves, the saved fields (level, researchLevel,
 * employees, multipliers), the market's live multipliers and the research model. The staff lists
 * grow lazily as TotalEmployees rises.
 */
using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Toilets;
using zaltanix.coreserver.controllers;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// Runtime state of one zone (shop, checkout, toilet or parking): its static curves applied to
    /// the saved level, staff and research, the market's multipliers and the premium researches.
    /// Level 0 means not built yet.
    /// </summary>
    public class GeneratorModel
    {
        /// <summary>
        /// Production is multiplied by this while the video power-up lasts.
        /// </summary>
        public const double VIDEO_MULTIPLIER = 2d;

        /// <summary>
        /// Zenject factory taking the static model and market as arguments; the research model and
        /// server clock are resolved by the container for the constructor.
        /// </summary>
        public class Factory : Factory<GeneratorStaticModel, MarketModel, GeneratorModel>
        {
        }

        public readonly GeneratorStaticModel staticModel;
        /// <summary>
        /// Kept as a reference, so changes to the market's cost and evolution multipliers show up
        /// on the next read.
        /// </summary>
        private readonly MarketModel _market;
        private readonly PremiumResearchRuntimeModel _research;
        private readonly ServerTimeController _serverTime;

        /// <summary>
        /// id and templateId both start as the static id; NameKey and every per-zone research
        /// lookup use templateId.
        /// </summary>
        public string id;
        public string templateId;
        public string controller;
        public int arena;
        public int bitId;
        public bool isShop;
        public bool isCheckout;
        public bool isToilet;
        public float wcChance;

        /// <summary>
        /// Saved progress; level 0 is unbuilt, and maxPeopleInQueue is the base that researchLevel
        /// extends in MaxQueue.
        /// </summary>
        public int level;
        public int researchLevel;
        public int employeesBought;
        public int employeesGifted;
        public int camerasBought;
        public int securityBought;
        public int maxPeopleInQueue = 4;
        public double costMultiplier = 1d;
        public double productionMultiplier = 1d;
        public double speedMultiplier = 1d;

        /// <summary>
        /// Any value above 0 counts as boosted.
        /// </summary>
        public float boostRemainingTime;
        public double _elapsedTime;

        public List<PeopleController> peopleQueue = new List<PeopleController>();
        public List<PeopleController> peopleOnTicket = new List<PeopleController>();
        public List<PeopleController> queueCheckout = new List<PeopleController>();

        /// <summary>
        /// Backing lists for shopEmployees and toiletWC; they are only grown, never trimmed.
        /// </summary>
        private readonly List<EmployeeModel> _shopEmployees = new List<EmployeeModel>();
        private readonly List<WCModel> _toiletWC = new List<WCModel>();

        public GeneratorModel(GeneratorStaticModel staticModel, MarketModel market, PremiumResearchRuntimeModel research, ServerTimeController serverTime)
        {
            this.staticModel = staticModel;
            _market = market;
            _research = research;
            _serverTime = serverTime;

            id = staticModel.id;
            templateId = staticModel.id;
            controller = staticModel.controller;
            arena = staticModel.arena;
            // A single-bit flag, e.g. bit_index 3 gives 8; C# masks an int shift count to 0–31, so
            // an index of 32 gives 1 again.
            bitId = 1 << staticModel.bit_index;
            isShop = staticModel.is_shop;
            isCheckout = staticModel.is_checkout;
            isToilet = staticModel.is_toilet;
            wcChance = staticModel.wc_chance;
        }

        #region Level and build
        public bool IsBuilt => level > 0;
        public int MaxLevel => staticModel.max_level;
        public int MinEvolutionNeeded => staticModel.min_evolution_needed;
        public string NameKey => templateId;

        /// <summary>
        /// Price of going from the given level to the next: base × factor^level, scaled by the
        /// market's and the zone's cost multipliers and the shop-cost research.
        /// </summary>
        public double GetLevelUpPriceForLevel(int fromLevel)
        {
            // Example with every multiplier at 1: base 100, factor 1.15, fromLevel 2 gives 100 ×
            // 1.3225 = 132.25.
            return staticModel.base_cost * Math.Pow(staticModel.cost_factor, fromLevel) * _market.costMultiplier * costMultiplier * _research.GetCostMultiplier(templateId);
        }

        /// <summary>
        /// Since factor^0 is 1, this is base_cost times the three multipliers.
        /// </summary>
        public double BuildCost => GetLevelUpPriceForLevel(0);
        #endregion

        #region Production
        /// <summary>
        /// Money per customer: base × factor^(level-1), times the product, level bonuses,
        /// evolution and research multipliers.
        /// </summary>
        public double GetCurrentProductionWithNoVideo()
        {
            // Level 0 and level 1 both use the base; level 3 with factor 1.1 gives base × 1.21, so
            // an unbuilt zone still reports base production.
            double production = staticModel.base_production * Math.Pow(staticModel.production_factor, Math.Max(0, level - 1));
            // A ProductIndex at or past the product list gives multiplier 1.
            return production * GetMultiplierForProduct(ProductIndex) * productionMultiplier * _market.evolutionMultiplier
                   * _research.evolutionMultiplier * _research.profitsMultiplier * _research.GetEarningsMultiplier(templateId);
        }

        public double GetCurrentProductionWithVideo()
        {
            return GetCurrentProductionWithNoVideo() * VIDEO_MULTIPLIER;
        }

        public double GetCurrentProduction()
        {
            return IsVideoPowerUpActive ? GetCurrentProductionWithVideo() : GetCurrentProductionWithNoVideo();
        }

        /// <summary>
        /// Compared with server time on every read, so the doubling stops by itself when the
        /// timestamp passes.
        /// </summary>
        private bool IsVideoPowerUpActive => _market.finishVideoPowerUpTimestamp > _serverTime.GetServerTimestamp();

        /// <summary>
        /// What a checkout charges each customer; it grows with the shops built.
        /// </summary>
        public double GetTicketCost(int shopsBuilt)
        {
            // Example with multipliers at 1: ticket 10, factor 1.2, two shops built gives 10 ×
            // 1.44 = 14.4.
            return staticModel.ticket_cost * Math.Pow(staticModel.ticket_factor, shopsBuilt) * _market.evolutionMultiplier * _research.profitsMultiplier;
        }

        /// <summary>
        /// Customers served per minute: one per employee per ride (or per checkout sale).
        /// </summary>
        public double ClientsPerMinute
        {
            get
            {
                // AmusementAnimationDuration is set from outside and starts at 0, so a
                // non-checkout zone reports 0 clients until it is set.
                double duration = isCheckout ? CalculateCheckoutDuration() : AmusementAnimationDuration;
                // Example: 3 employees and a 20-second ride give 3 × 60 / 20 = 9 per minute; a
                // zero or negative duration returns 0 instead of dividing.
                return duration > 0 ? TotalEmployees * 60d / duration : 0d;
            }
        }

        public double TotalProductionPerMinute => ClientsPerMinute * GetCurrentProduction();

        /// <summary>
        /// Level bonuses make this faster; the shop-speed research shortens rides (a value below
        /// 1), so it divides.
        /// </summary>
        public float GetAnimationSpeed()
        {
            // Example: speedMultiplier 2 and a research value of 0.8 give 2.5.
            return (float)(speedMultiplier / _research.GetSpeedMultiplier(templateId));
        }

        public double AmusementAnimationDuration { get; set; }
        public float RemainingTimeToLeaveCabin { get; set; }

        public float CalculateCheckoutDuration()
        {
            // Example: 6 seconds, speedMultiplier 1.5, cashier research 1 give 4 seconds.
            return (float)(staticModel.checkout_duration / (speedMultiplier * _research.cashierSpeedMutliplier));
        }

        public float CalculateWCDuration()
        {
            // Unlike checkouts, no research value shortens toilet visits.
            return (float)(staticModel.wc_duration / speedMultiplier);
        }
        #endregion

        #region Boost
        public bool IsBoosted => boostRemainingTime > 0;
        #endregion

        #region Level bonuses
        /// <summary>
        /// The bonus given exactly at that level, or -1.
        /// </summary>
        public int GetBonusIndexForLevel(int forLevel)
        {
            // When two bonuses share a level, only the first in the list is found.
            return staticModel.bonuses.FindIndex(b => b.level == forLevel);
        }

        /// <summary>
        /// index must be a valid entry such as a non-negative result of GetBonusIndexForLevel; -1
        /// makes the list indexer throw.
        /// </summary>
        public float GetBonusParameter(int index)
        {
            return staticModel.bonuses[index].value;
        }

        public GeneratorStaticModel.eBonusType GetBonusType(int index)
        {
            return staticModel.bonuses[index].type;
        }

        /// <summary>
        /// Product of every production bonus up to that level: 2 at level 10 and 3 at level 25
        /// give 6 from level 25.
        /// </summary>
        public double GetBonusWithLevel(int forLevel)
        {
            double multiplier = 1d;
            foreach (GeneratorStaticModel.Bonus bonus in staticModel.bonuses)
            {
                // Speed and employee bonuses are skipped here.
                if (bonus.type == GeneratorStaticModel.eBonusType.BONUS_PRODUCTION && bonus.level <= forLevel)
                    multiplier *= bonus.value;
            }
            return multiplier;
        }
        #endregion

        #region Products
        public int ProductIndex { get; set; }
        public int ProductsCount => staticModel.products.Count;

        /// <summary>
        /// The last product whose level is reached; 0 when there are none.
        /// </summary>
        public int FindIndexForLevel(int forLevel)
        {
            // Keeps the last matching position rather than the highest level, so the products must
            // be listed by rising level; with levels 1, 10, 25 and level 12 it gives 1.
            int index = 0;
            for (int i = 0; i < staticModel.products.Count; i++)
            {
                if (staticModel.products[i].level <= forLevel)
                    index = i;
            }
            return index;
        }

        public int GetLevelRequiredForProduct(int index)
        {
            // An index at or past the product count gives 0 here, 1 for the multiplier and null
            // for the icon.
            return index < ProductsCount ? staticModel.products[index].level : 0;
        }

        public float GetMultiplierForProduct(int index)
        {
            return index < ProductsCount ? (float)staticModel.products[index].multiplier : 1f;
        }

        public string GetIconNameForProduct(int index)
        {
            return index < ProductsCount ? staticModel.products[index].icon : null;
        }

        /// <summary>
        /// Past the product list the zone's own name key and prefab are used.
        /// </summary>
        public string ProductNameKey => ProductIndex < ProductsCount ? staticModel.products[ProductIndex].name : NameKey;
        public string ProductIconName => GetIconNameForProduct(ProductIndex);

        public string currentLevelPrefab => ProductIndex < ProductsCount ? staticModel.products[ProductIndex].prefab : staticModel.prefab;

        /// <summary>
        /// Each research level opens a longer queue.
        /// </summary>
        public int currentQueueIndexPrefab => researchLevel;
        #endregion

        #region Employees
        /// <summary>
        /// Example: 1 initial, 2 bought, 1 gifted, max 3 gives 3, not 4.
        /// </summary>
        public int TotalEmployees => Math.Min(MaxEmployees, staticModel.initial_employees + employeesBought + employeesGifted);
        public int MaxEmployees => staticModel.max_employees;
        /// <summary>
        /// Example: max 5, initial 1, gifted 1 leaves 3 to buy.
        /// </summary>
        public int MaxBuyableEmployees => MaxEmployees - staticModel.initial_employees - employeesGifted;

        /// <summary>
        /// One entry per employee, added as the staff grows.
        /// </summary>
        public List<EmployeeModel> shopEmployees
        {
            get
            {
                // Each new entry gets the list's current count, so they are numbered 0, 1, 2 in
                // order.
                while (_shopEmployees.Count < TotalEmployees)
                    _shopEmployees.Add(new EmployeeModel(_shopEmployees.Count));
                return _shopEmployees;
            }
        }

        public List<WCModel> toiletWC
        {
            get
            {
                // Toilets use the employee count as their number of cubicles.
                while (_toiletWC.Count < TotalEmployees)
                    _toiletWC.Add(new WCModel(_toiletWC.Count));
                return _toiletWC;
            }
        }

        public double GetCostNextEmployee()
        {
            // Checkouts use the cashier cost research, every other zone the employee cost
            // research.
            double costResearch = isCheckout ? _research.cashierCostMultiplier : _research.employeeCostMultiplier;
            // Only bought staff raise the price: cost 50, factor 2, 3 bought gives 50 × 8 = 400
            // before multipliers.
            return staticModel.employee_cost * Math.Pow(staticModel.employee_cost_factor, employeesBought) * _market.costMultiplier * costResearch;
        }

        /// <summary>
        /// Zone level needed to hire the next employee; 0 when no level is set for it.
        /// </summary>
        public int NextCapacityUpgradeRequiredLevel => employeesBought < staticModel.employee_levels.Length ? staticModel.employee_levels[employeesBought] : 0;
        /// <summary>
        /// When employee_levels has no entry for the next hire, the requirement is 0 and any
        /// non-negative level passes.
        /// </summary>
        public bool HasLevelToBuyEmployee => level >= NextCapacityUpgradeRequiredLevel;
        #endregion

        #region Research (salaries and queue)
        public int MaxResearchLevel => staticModel.max_research_level;
        public bool CanLevelUpResearch => researchLevel < MaxResearchLevel;

        /// <summary>
        /// Example with multipliers at 1: cost 200, factor 1.5, research level 2 gives 200 × 2.25 =
        /// 450.
        /// </summary>
        public double NextLevelResearchCost => staticModel.research_cost * Math.Pow(staticModel.research_cost_factor, researchLevel) * _market.costMultiplier * _research.salaryReduction;

        /// <summary>
        /// Indexed by researchLevel; past the array's end no level is required.
        /// </summary>
        public int NextQueueUpgradeRequiredLevel => researchLevel < staticModel.research_levels.Length ? staticModel.research_levels[researchLevel] : 0;
        public bool HasLevelToUpgradeQueue => level >= NextQueueUpgradeRequiredLevel;

        /// <summary>
        /// Example: base 4, research level 2, 3 per research gives 4 + 6 = 10.
        /// </summary>
        public int MaxQueue => maxPeopleInQueue + researchLevel * staticModel.queue_per_research;
        public int ShopQueueMaxLenght => MaxQueue;
        public int NextLevelRideExtraQueue => staticModel.queue_per_research;

        /// <summary>
        /// Example: 0.1 plus level 3 × 0.05 gives 0.25.
        /// </summary>
        public float CurrentResearchLevelBonus => (float)(staticModel.research_bonus + researchLevel * staticModel.research_bonus_per_level);

        public string ResearchNameKey => staticModel.research_name;
        public string ResearchDescriptionKey => staticModel.research_description;
        public string ResearchMissingBuildingKey => staticModel.research_missing_building;
        public string ResearchIconName => staticModel.research_icon;
        public string ResearchBonusIconName => staticModel.research_bonus_icon;
        #endregion

        #region Parking
        /// <summary>
        /// A parking zone reuses the staff fields: each employee is one parking level, so 2 of 5
        /// gives progress 0.4, and a maximum of 0 gives 0.
        /// </summary>
        public int ParkingMaxLevel => MaxEmployees;
        public float ParkingProgress => MaxEmployees > 0 ? (float)TotalEmployees / MaxEmployees : 0f;
        public bool CanLevelUpParking => TotalEmployees < MaxEmployees;

        /// <summary>
        /// What one parked car pays per second.
        /// </summary>
        public double GetBonification(bool withVideo)
        {
            // Scaled by evolution and profits research but not by any cost multiplier; the caller
            // chooses the doubled price, whether or not the video power-up is active.
            double price = staticModel.parking_price * _market.evolutionMultiplier * _research.profitsMultiplier;
            return withVideo ? price * VIDEO_MULTIPLIER : price;
        }

        /// <summary>
        /// Fixed prices scaled only by the market's cost multiplier.
        /// </summary>
        public double GetCamerasPrice => staticModel.cameras_price * _market.costMultiplier;
        public double GetSecurityPrice => staticModel.security_price * _market.costMultiplier;
        public float GetCamerasBonus => staticModel.cameras_bonus;
        public float GetSecurityBonus => staticModel.security_bonus;
        #endregion

        #region Rating
        /// <summary>
        /// Points for 5 stars at that evolution; past the list, its last entry.
        /// </summary>
        public int GetPointsForMaxRating(int evolution)
        {
            int[] points = staticModel.points_for_max_rating;
            if (points.Length == 0)
                return 0;
            // The evolution is clamped to the list: with [100, 200, 300], evolution 5 gives 300
            // and -1 gives 100.
            return points[Math.Min(Math.Max(evolution, 0), points.Length - 1)];
        }
        #endregion
    }
}
