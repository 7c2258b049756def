/*
 * Combines a building type's fixed template with one building's changing state and exposes
 * read-only accessors over both. The template holds per-level tables, and the dynamic data holds
 * the instance's level, build and boost state. Build it with both models, or use the parameterless
 * injected constructor and then call Init before reading anything, because every accessor
 * dereferences Template or Data. Level lookups clamp the requested index into each array's bounds,
 * so a level past either end returns the first or last entry instead of throwing.
 */
using UnityEngine;
using zaltanix.resources;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.buildings
{
    public class Building
    {
        #region Public
        /// <summary>
        /// Static per-type data, assigned only through Init; the Get* level lookups all read their
        /// tables from here.
        /// </summary>
        public BuildingStaticModel Template
        {
            get; private set;
        }

        /// <summary>
        /// Per-instance mutable state, assigned only through Init and read by the instance-specific
        /// properties.
        /// </summary>
        public BuildingDynamicModel Data
        {
            get; private set;
        }

        public string Id
        {
            get { return Data.id; }
        }

        public string TemplateId
        {
            get { return Template.id; }
        }

        public int Level
        {
            get { return Data.level; }
        }

        public int StoredResources
        {
            get { return Data.storedResources; }
        }

        public int LastProductionTime
        {
            get { return Data.lastProductionTime; }
        }

        public int StartBuildTime
        {
            get { return Data.startBuildTime; }
        }

        /// <summary>
        /// The flag is stored as an int, and any nonzero value reads as true.
        /// </summary>
        public bool IsBuilding
        {
            get { return Data.bIsBuilding != 0; }
        }

        /// <summary>
        /// Uses the same int-flag convention as IsBuilding: nonzero means boosted.
        /// </summary>
        public bool IsBoosted
        {
            get { return Data.bIsBoosted != 0; }
        }

        public int BoostStartTime
        {
            get { return Data.boostStartTime; }
        }

        public string Name
        {
            get { return Template.name; }
        }

        public int Width
        {
            get { return Template.width; }
        }

        public int Height
        {
            get { return Template.height; }
        }

        public string Category
        {
            get { return Template.category; }
        }

        public string WorkerRequired
        {
            get { return Template.worker_required; }
        }

        /// <summary>
        /// Derived from the number of build durations: a table with 4 entries gives levels 0 to 3,
        /// so MaxLevel is 3. An empty table gives -1.
        /// </summary>
        public int MaxLevel
        {
            get { return Template.build_duration.Length - 1; }
        }

        public int BoostDuration
        {
            get { return Template.boost_duration; }
        }

        public double BoostFactor
        {
            get { return Template.boost_factor; }
        }
        #endregion
            
            #region METHODS

        /// <summary>
        /// Lets Zenject construct an instance, but Template and Data stay null until Init is
        /// called.
        /// </summary>
        [Inject]
        public Building()
        {  
        }

        public Building(BuildingStaticModel template, BuildingDynamicModel data)
        {
            Init(template,data);
        }

        /// <summary>
        /// Virtual so subclasses can extend setup; each call replaces both references.
        /// </summary>
        public virtual void Init(BuildingStaticModel template, BuildingDynamicModel data)
        {
            Template = template;
            Data = data;
        }

        /// <summary>
        /// resourceIndex 0 reads build_resource_1 and 1 reads build_resource_2; any other index
        /// returns the literal "none" without touching the template. The level is clamped, so level
        /// 7 on a 5-entry array reads index 4 and level -1 reads index 0. Clamping cannot make an
        /// empty array indexable, so these tables must be non-empty.
        /// </summary>
        public string GetBuildResource(int level, int resourceIndex)
        {
            string[] resources;

            switch (resourceIndex)
            {
                case 0:
                    resources = Template.build_resource_1;
                    break;
                case 1:
                    resources = Template.build_resource_2;
                    break;
                default:
                    return "none";
            }

            int clampedLevel = Mathf.Clamp(level, 0, resources.Length - 1);
            return resources[clampedLevel];
        }

        /// <summary>
        /// Uses the same index selection as GetBuildResource, but an index other than 0 or 1
        /// returns a cost of 0. Cost and resource arrays are read with the same clamped level, so
        /// they pair up entry by entry.
        /// </summary>
        public int GetBuildCost(int level, int resourceIndex)
        {
            int[] costs;
            switch (resourceIndex)
            {
                case 0:
                    costs = Template.build_cost_1;
                    break;
                case 1:
                    costs = Template.build_cost_2;
                    break;
                default:
                    return 0;
            }

            int clampedLevel = Mathf.Clamp(level, 0, costs.Length - 1);
            return costs[clampedLevel];
        }

        /// <summary>
        /// Clamped like the other lookups, so asking for a level above MaxLevel returns the last
        /// duration.
        /// </summary>
        public int GetBuildDuration(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.build_duration.Length - 1);
            return Template.build_duration[clampedLevel];
		}
		
		public int GetExperienceReward(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.experience_reward.Length - 1);
            return Template.experience_reward[clampedLevel];
        }

        public int GetMainBuildingRequirement(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.main_building_requeriment.Length - 1);
            return Template.main_building_requeriment[clampedLevel];
        }

        /// <summary>
        /// Indexed by the main building's level, not this building's level, and clamped into the
        /// table's range.
        /// </summary>
        public int GetMaxPerMainBuildingLevel(int mainBuildingLevel)
        {
            int clampedLevel = Mathf.Clamp(mainBuildingLevel, 0, Template.max_per_main_building_level.Length - 1);
            return Template.max_per_main_building_level[clampedLevel];
        }

        /// <summary>
        /// Returns the resource id produced at the clamped level, which can differ from level to
        /// level.
        /// </summary>
        public string GetResourceProduced(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.resource_produced.Length - 1);
            return Template.resource_produced[clampedLevel];
        }

        public int GetResourceProduction(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.resource_production.Length - 1);
            return Template.resource_production[clampedLevel];
        }

        public int GetResourceStorage(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.resource_storage.Length - 1);
            return Template.resource_storage[clampedLevel];
        }

        /// <summary>
        /// The price is clamped per level like the other tables; BoostDuration and BoostFactor, by
        /// contrast, are single values that apply to every level.
        /// </summary>
        public int GetBoostCost(int level)
        {
            int clampedLevel = Mathf.Clamp(level, 0, Template.boost_cost.Length - 1);
            return Template.boost_cost[clampedLevel];
        }
        #endregion
    }
}
