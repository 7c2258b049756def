/*
 * Plain data holder for one building template, with public fields left at their defaults by the
 * empty constructor. BuildingSystem reads produce_when_full to choose the production call before a
 * collect, and reads name and id for analytics labels.
 */
using System;

namespace zaltanix.buildings
{
	public class BuildingStaticModel
	{
		public String id;
		public String name;
		public int width;
		public int height;
		public String category;
		public String worker_required;
		public String[] build_resource_1;
		public int[] build_cost_1;
		public String[] build_resource_2;
		public int[] build_cost_2;
		public int[] build_duration;
		public int[] experience_reward;
		public int[] main_building_requeriment;
		public int[] max_per_main_building_level;
		public String[] resource_produced;
		public int[] resource_production;
		public int[] resource_storage;
		public int[] boost_cost;
		public int boost_duration;
		public double boost_factor;
		public bool produce_when_full;

		//Constructor
		public BuildingStaticModel()
		{
		}

	}
}
