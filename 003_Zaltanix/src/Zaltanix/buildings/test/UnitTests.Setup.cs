/*
 * Fixture for the buildings unit tests. setup builds the shared data before each test, and
 * NewTemplate makes a template with identical values on each level. The parameterless constructor
 * calls __hx_ctor_zaltanix_buildings_test_UnitTests, whose body is empty.
 */
namespace zaltanix.buildings.test {
	public partial class UnitTests : global::haxe.unit.TestCase {
		
		public UnitTests(global::haxe.lang.EmptyObject empty) : base(global::haxe.lang.EmptyObject.EMPTY) {
		}
		
		
		public UnitTests() {
			global::zaltanix.buildings.test.UnitTests.__hx_ctor_zaltanix_buildings_test_UnitTests(this);
		}
		
		
		public static void __hx_ctor_zaltanix_buildings_test_UnitTests(global::zaltanix.buildings.test.UnitTests __hx_this) {
		}
		
		
		public global::zaltanix.buildings.BuildingsController controller;
		
		/// <summary>
		/// Taken from the controller rather than built apart, so setup's InitWithArray fills the
		/// very warehouse the controller uses.
		/// </summary>
		public global::zaltanix.resources.ResourcesWarehouse resources;
		
		
		/// <summary>
		/// Every test starts from a fresh controller whose warehouse is this.resources: gems are the
		/// premium currency (one per 10 seconds of build time), MAIN_BUILDING stands finished at
		/// level 0, and a two-level TAVERN needs no worker and keeps producing gold when full.
		/// </summary>
		public override void setup() {
			unchecked {
				this.controller = new global::zaltanix.buildings.BuildingsController();
				this.resources = this.controller.resources;
				global::zaltanix.resources.ResourceStaticModel gems = new global::zaltanix.resources.ResourceStaticModel();
				gems.id = "gems";
				gems.premium = true;
				gems.premium_rate = 1.0;
				global::zaltanix.resources.ResourceStaticModel time = new global::zaltanix.resources.ResourceStaticModel();
				time.id = "time";
				time.premium_rate = 0.1;
				this.resources.InitWithArray(new global::haxe.root.Array(new object[]{gems, time}));
				// MAIN_BUILDING and TAVERN get the same template values apart from id and name.
				this.controller.SetTemplates(new global::haxe.root.Array(new object[]{this.NewTemplate("MAIN_BUILDING"), this.NewTemplate("TAVERN")}));
				global::zaltanix.buildings.BuildingDynamicModel mainBuilding = new global::zaltanix.buildings.BuildingDynamicModel();
				mainBuilding.id = "MAIN_BUILDING";
				mainBuilding.templateId = "MAIN_BUILDING";
				// Only MAIN_BUILDING is placed as a building; TAVERN exists only as a template.
				mainBuilding.level = 0;
				this.controller.SetData(new global::haxe.root.Array(new object[]{mainBuilding}));
			}
		}
		
		
		/// <summary>
		/// Each per-level array has two entries, so the template has two levels with the same
		/// numbers. Each level costs 100 wood and 50 gold, with build duration 10.
		/// </summary>
		public virtual global::zaltanix.buildings.BuildingStaticModel NewTemplate(string id) {
			global::zaltanix.buildings.BuildingStaticModel template = new global::zaltanix.buildings.BuildingStaticModel();
			template.id = id;
			template.name = id;
			template.category = "none";
			template.worker_required = "none";
			template.build_resource_1 = new string[]{"wood", "wood"};
			template.build_cost_1 = new int[]{100, 100};
			template.build_resource_2 = new string[]{"gold", "gold"};
			template.build_cost_2 = new int[]{50, 50};
			template.build_duration = new int[]{10, 10};
			template.experience_reward = new int[]{0, 0};
			template.main_building_requeriment = new int[]{0, 0};
			template.max_per_main_building_level = new int[]{1, 1};
			template.resource_produced = new string[]{"gold", "gold"};
			// Storage 20 is twice the production of 10.
			template.resource_production = new int[]{10, 10};
			template.resource_storage = new int[]{20, 20};
			template.boost_cost = new int[]{1, 1};
			template.boost_duration = 0;
			template.boost_factor = 1.0;
			template.produce_when_full = true;
			return template;
		}
		
	}
}
