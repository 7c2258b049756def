/*
 * Holds one zone's static data as plain fields that GeneratorModel reads to build its runtime
 * figures. Prices and production follow base × factor^n, where n is the level, employees bought or
 * research level; the per-step requirement arrays are indexed by that same count. Bonuses and
 * products are lists keyed by the zone level at which they start.
 */
using System;
using System.Collections.Generic;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// One zone of the static JSON "generators": what it is, its price and production curves
    /// (base × factor^n), its staff, research, products and level bonuses.
    /// </summary>
    public class GeneratorStaticModel
    {
        /// <summary>
        /// GeneratorModel.GetBonusWithLevel multiplies only BONUS_PRODUCTION values into
        /// production.
        /// </summary>
        public enum eBonusType
        {
            BONUS_PRODUCTION,
            BONUS_SPEED,
            EMPLOYEE
        }

        /// <summary>
        /// Given once the zone reaches level.
        /// </summary>
        [Serializable]
        public class Bonus
        {
            public int level;
            public eBonusType type;
            public float value;
        }

        /// <summary>
        /// What a shop sells from level on; its prefab is the zone's look under "ThemePark/".
        /// </summary>
        [Serializable]
        public class Product
        {
            public int level;
            /// <summary>
            /// Defaults to 1, so a product with no multiplier leaves production unchanged.
            /// </summary>
            public double multiplier = 1d;
            public string name;
            public string icon;
            public string prefab;
        }

        public string id;
        public string controller;
        public string prefab;
        public bool is_shop;
        public bool is_checkout;
        public bool is_toilet;
        public int bit_index;
        public int arena;
        public int min_evolution_needed;
        public string requirement = "none";

        public int initial_level;
        public int max_level;
        public double base_cost;
        /// <summary>
        /// The factors default to 1, so a zone that sets none keeps a flat cost or production at
        /// every level.
        /// </summary>
        public double cost_factor = 1d;
        public double base_production;
        public double production_factor = 1d;
        public double ticket_cost;
        public double ticket_factor = 1d;

        /// <summary>
        /// Both default to 1, giving one employee and no room to hire more.
        /// </summary>
        public int initial_employees = 1;
        public int max_employees = 1;
        public double employee_cost;
        public double employee_cost_factor = 1d;
        /// <summary>
        /// Entry n is the zone level needed for hire n + 1 (indexed by employees bought); the
        /// default empty array sets no requirement.
        /// </summary>
        public int[] employee_levels = new int[0];

        public int max_research_level;
        public double research_cost;
        public double research_cost_factor = 1d;
        /// <summary>
        /// Indexed by the current research level, like employee_levels; empty means no level
        /// requirement.
        /// </summary>
        public int[] research_levels = new int[0];
        public int queue_per_research;
        public double research_bonus;
        public double research_bonus_per_level;
        public string research_name;
        public string research_description;
        public string research_missing_building;
        public string research_icon;
        public string research_bonus_icon;

        public float checkout_duration;
        public float wc_duration;
        public float wc_chance;

        public double parking_price;
        public double cameras_price;
        public double security_price;
        public float cameras_bonus;
        public float security_bonus;

        /// <summary>
        /// Indexed by evolution and clamped to the array's ends; the default empty array yields 0
        /// points.
        /// </summary>
        public int[] points_for_max_rating = new int[0];

        public List<Bonus> bonuses = new List<Bonus>();
        public List<Product> products = new List<Product>();
    }
}
