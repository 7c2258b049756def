/*
 * Tests a buildings controller and its production formulas through haxe.unit. Five of the eight
 * tests drive the shared controller and resources members: they set a clock with UpdateTime, edit
 * the per-level arrays of a template from GetTemplate, fund costs with resources.Set, then check
 * what Create, Build, CheckBuildCompletion, the finish calls, ProduceResources and
 * CollectResources return and leave behind. The other three call the static production formulas of
 * BuildingsController with hand-picked times and compare exact results. Template edits are made in
 * place before Create, so those expectations hold only if the controller reads the same edited
 * object.
 */
namespace zaltanix.buildings.test {
	public partial class UnitTests : global::haxe.unit.TestCase {
		
		#line 61 "UnitTests.hx"
		/// <summary>
		/// Walks one building from Create to FinishBuild. It pays a two-resource level-0 price,
		/// checks the under-construction state, moves the clock by exactly the build duration and
		/// checks the finished level.
		/// </summary>
		public virtual void testCreation() {
			unchecked {
				#line 64 "UnitTests.hx"
				// Starts the clock at 0 so that the later UpdateTime(10) lands exactly at the end
				// of the 10-unit build.
				this.controller.UpdateTime(((int) (0) ));
				#line 67 "UnitTests.hx"
				global::zaltanix.buildings.BuildingStaticModel template = default(global::zaltanix.buildings.BuildingStaticModel);
				#line 68 "UnitTests.hx"
				global::zaltanix.buildings.BuildingDynamicModel data = default(global::zaltanix.buildings.BuildingDynamicModel);
				#line 70 "UnitTests.hx"
				// GetTemplate returns the object that the lines below change in place. The
				// expected wood balance of 400 after Create holds only if Create prices the build
				// from this same edited object.
				template = this.controller.GetTemplate("TAVERN");
				#line 72 "UnitTests.hx"
				// Index 0 of each per-level array describes the first construction. A cap of 1
				// here is enough for the single building this test creates.
				template.max_per_main_building_level[((int) (0) )] = 1;
				#line 73 "UnitTests.hx"
				template.build_duration[((int) (0) )] = 10;
				#line 76 "UnitTests.hx"
				// The level-0 price becomes 100 wood plus 50 gold, taking 10 time units to build.
				template.build_resource_1[((int) (0) )] = "wood";
				#line 77 "UnitTests.hx"
				template.build_cost_1[((int) (0) )] = 100;
				#line 78 "UnitTests.hx"
				template.build_resource_2[((int) (0) )] = "gold";
				#line 79 "UnitTests.hx"
				template.build_cost_2[((int) (0) )] = 50;
				#line 81 "UnitTests.hx"
				// Seeds both balances above the price: 500 wood and 100 gold. The two asserts
				// confirm the store holds these amounts before anything is spent.
				this.resources.Set(template.build_resource_1[((int) (0) )], 500);
				#line 82 "UnitTests.hx"
				this.resources.Set(template.build_resource_2[((int) (0) )], 100);
				#line 84 "UnitTests.hx"
				// The third argument of every assert is the haxe.unit position record. It names
				// this test method, the class and the source file, and the runner reports it when
				// an assert fails.
				this.assertEquals(500, this.resources.Get(template.build_resource_1[((int) (0) )]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{456.0}));
				#line 85 "UnitTests.hx"
				this.assertEquals(100, this.resources.Get(template.build_resource_2[((int) (0) )]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{457.0}));
				#line 88 "UnitTests.hx"
				// Create takes the new building's id, the template id and a callback, which is
				// passed as null here. The test expects true when the build starts.
				bool result = this.controller.Create("Test_Building_Data_01", ((string) (template.id) ), default(global::haxe.lang.Function));
				#line 89 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{461.0}));
				#line 92 "UnitTests.hx"
				// Only the wood deduction is checked: 500 − 100 = 400. The gold balance after
				// paying 50 is never asserted.
				this.assertEquals(400, this.resources.Get(template.build_resource_1[((int) (0) )]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{462.0}));
				#line 96 "UnitTests.hx"
				data = this.controller.GetData("Test_Building_Data_01");
				#line 97 "UnitTests.hx"
				// bIsBuilding is an int flag, so it is compared with 1 to get a bool.
				bool b = ( data.bIsBuilding == 1 );
				#line 98 "UnitTests.hx"
				// A building still under construction is expected to report level −1, a set
				// building flag and nothing stored.
				this.assertEquals(-1, data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{468.0}));
				#line 99 "UnitTests.hx"
				this.assertTrue(b, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{469.0}));
				#line 100 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{470.0}));
				#line 103 "UnitTests.hx"
				// Moving the clock to 10, the level-0 build_duration set above, makes the build
				// due, so FinishBuild is expected to return true.
				this.controller.UpdateTime(10);
				#line 106 "UnitTests.hx"
				result = this.controller.FinishBuild("Test_Building_Data_01");
				#line 107 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{476.0}));
				#line 108 "UnitTests.hx"
				// data was fetched before FinishBuild ran. This assert passes only if the object
				// GetData returned reflects the level change FinishBuild made.
				this.assertEquals(0, data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{477.0}));
			}
		}
		
		
		#line 112 "UnitTests.hx"
		/// <summary>
		/// Checks that CheckBuildCompletion reports true once the clock has passed the build
		/// duration. After FinishBuildInstantly, the building must be idle at level 0, with its
		/// production time set to the clock reading at finishing.
		/// </summary>
		public virtual void testCheckFinished() {
			unchecked {
				#line 115 "UnitTests.hx"
				this.controller.UpdateTime(((int) (0) ));
				#line 118 "UnitTests.hx"
				string templateId = "TAVERN";
				#line 120 "UnitTests.hx"
				string id = "Test_Building_Data_02";
				#line 122 "UnitTests.hx"
				global::zaltanix.buildings.BuildingStaticModel template = default(global::zaltanix.buildings.BuildingStaticModel);
				#line 123 "UnitTests.hx"
				global::zaltanix.buildings.BuildingDynamicModel data = default(global::zaltanix.buildings.BuildingDynamicModel);
				#line 125 "UnitTests.hx"
				template = this.controller.GetTemplate(((string) (templateId) ));
				#line 127 "UnitTests.hx"
				// A cap of 99 for level 0 is far above the single building created here.
				template.max_per_main_building_level[((int) (0) )] = 99;
				#line 128 "UnitTests.hx"
				// A 2-unit build, so the jump to time 5 later overshoots its end by 3.
				template.build_duration[((int) (0) )] = 2;
				#line 130 "UnitTests.hx"
				// Funds each build resource with exactly its level-0 cost, using whatever resource
				// names and prices the template already holds. The purchase is affordable with
				// nothing to spare.
				this.resources.Set(template.build_resource_1[((int) (0) )], template.build_cost_1[((int) (0) )]);
				#line 131 "UnitTests.hx"
				this.resources.Set(template.build_resource_2[((int) (0) )], template.build_cost_2[((int) (0) )]);
				#line 133 "UnitTests.hx"
				// Puts the clock at 0 again immediately before Create, so the build is started at
				// time 0.
				this.controller.UpdateTime(((int) (0) ));
				#line 135 "UnitTests.hx"
				bool result = this.controller.Create(((string) (id) ), ((string) (templateId) ), default(global::haxe.lang.Function));
				#line 136 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{504.0}));
				#line 139 "UnitTests.hx"
				// Time 5 is past the 2-unit duration, so the completion check is expected to
				// report true.
				this.controller.UpdateTime(5);
				#line 141 "UnitTests.hx"
				result = this.controller.CheckBuildCompletion(((string) (id) ));
				#line 142 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{509.0}));
				#line 143 "UnitTests.hx"
				// FinishBuildInstantly runs only when the check succeeded. Its return value goes
				// into result but is not asserted.
				if (result) {
					#line 144 "UnitTests.hx"
					result = this.controller.FinishBuildInstantly(((string) (id) ), default(global::haxe.lang.Function));
				}
				#line 147 "UnitTests.hx"
				data = this.controller.GetData(((string) (id) ));
				#line 148 "UnitTests.hx"
				bool b = ( data.bIsBuilding == 1 );
				#line 150 "UnitTests.hx"
				// After finishing, the test expects level 0, the building flag cleared and nothing
				// stored yet.
				this.assertEquals(0, data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{520.0}));
				#line 151 "UnitTests.hx"
				this.assertFalse(b, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{521.0}));
				#line 152 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{522.0}));
				#line 153 "UnitTests.hx"
				// The expected 5 is the clock when the build was finished, not 0 when it was
				// created. Later production is therefore measured from completion.
				this.assertEquals(5, data.lastProductionTime, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{523.0}));
			}
		}
		
		
		#line 157 "UnitTests.hx"
		/// <summary>
		/// The opposite of the finished case. The clock stops halfway through a 10-unit build, so
		/// CheckBuildCompletion must return false and the building must keep its under-construction
		/// state.
		/// </summary>
		public virtual void testCheckUnfinished() {
			unchecked {
				#line 160 "UnitTests.hx"
				this.controller.UpdateTime(((int) (0) ));
				#line 163 "UnitTests.hx"
				string templateId = "TAVERN";
				#line 165 "UnitTests.hx"
				string id = "Test_Building_Data_03";
				#line 170 "UnitTests.hx"
				global::zaltanix.buildings.BuildingDynamicModel data = default(global::zaltanix.buildings.BuildingDynamicModel);
				#line 174 "UnitTests.hx"
				global::zaltanix.buildings.BuildingStaticModel template = this.controller.GetTemplate(((string) (templateId) ));
				#line 175 "UnitTests.hx"
				template.max_per_main_building_level[((int) (0) )] = 1;
				#line 176 "UnitTests.hx"
				template.build_resource_1[((int) (0) )] = "wood";
				#line 177 "UnitTests.hx"
				template.build_cost_1[((int) (0) )] = 100;
				#line 178 "UnitTests.hx"
				// Pairing "none" with a cost of 0 leaves wood as the only resource this test
				// funds, and Create is still expected to succeed.
				template.build_resource_2[((int) (0) )] = "none";
				#line 179 "UnitTests.hx"
				template.build_cost_2[((int) (0) )] = 0;
				#line 180 "UnitTests.hx"
				// 200 wood covers the 100-wood price twice over.
				this.resources.Set("wood", 200);
				#line 181 "UnitTests.hx"
				template.build_duration[((int) (0) )] = 10;
				#line 183 "UnitTests.hx"
				this.controller.UpdateTime(((int) (0) ));
				#line 185 "UnitTests.hx"
				// The building is created with the clock at 0, so its 10-unit build would end at
				// time 10.
				bool result = this.controller.Create(((string) (id) ), ((string) (templateId) ), default(global::haxe.lang.Function));
				#line 186 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{549.0}));
				#line 190 "UnitTests.hx"
				// Time 5 is exactly half of the 10-unit duration, so the build is not yet due.
				this.controller.UpdateTime(5);
				#line 192 "UnitTests.hx"
				result = this.controller.CheckBuildCompletion(((string) (id) ));
				#line 193 "UnitTests.hx"
				this.assertFalse(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{554.0}));
				#line 197 "UnitTests.hx"
				data = this.controller.GetData(((string) (id) ));
				#line 198 "UnitTests.hx"
				bool b = ( data.bIsBuilding == 1 );
				#line 199 "UnitTests.hx"
				// The state is the same as right after Create: level −1, still building, nothing
				// stored.
				this.assertEquals(-1, data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{560.0}));
				#line 200 "UnitTests.hx"
				this.assertTrue(b, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{561.0}));
				#line 201 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{562.0}));
			}
		}
		
		
		#line 204 "UnitTests.hx"
		/// <summary>
		/// Creates a building whose level-0 build takes no time, then orders level 1 with Build.
		/// Once the 10-unit upgrade time has passed, FinishBuildInstantly is expected to leave it
		/// idle at level 1.
		/// </summary>
		public virtual void testUpgrade() {
			unchecked {
				#line 210 "UnitTests.hx"
				this.controller.UpdateTime(((int) (0) ));
				#line 213 "UnitTests.hx"
				string templateId = "TAVERN";
				#line 215 "UnitTests.hx"
				string id = "Test_Building_Data_04";
				#line 217 "UnitTests.hx"
				global::zaltanix.buildings.BuildingDynamicModel data = default(global::zaltanix.buildings.BuildingDynamicModel);
				#line 218 "UnitTests.hx"
				global::zaltanix.buildings.BuildingStaticModel template = this.controller.GetTemplate(((string) (templateId) ));
				#line 220 "UnitTests.hx"
				template.max_per_main_building_level[((int) (0) )] = 1;
				#line 221 "UnitTests.hx"
				// With a level-0 duration of 0, the test expects Build for level 1 to succeed
				// straight after Create, with the clock never moved from 0.
				template.build_duration[((int) (0) )] = 0;
				#line 222 "UnitTests.hx"
				template.build_resource_1[((int) (0) )] = "wood";
				#line 223 "UnitTests.hx"
				template.build_cost_1[((int) (0) )] = 100;
				#line 224 "UnitTests.hx"
				template.build_resource_2[((int) (0) )] = "none";
				#line 225 "UnitTests.hx"
				template.build_cost_2[((int) (0) )] = 0;
				#line 227 "UnitTests.hx"
				// Index 1 configures the upgrade to level 1: another 100 wood, wood only, taking
				// 10 units of time.
				template.build_resource_1[((int) (1) )] = "wood";
				#line 228 "UnitTests.hx"
				template.build_cost_1[((int) (1) )] = 100;
				#line 229 "UnitTests.hx"
				template.build_resource_2[((int) (1) )] = "none";
				#line 230 "UnitTests.hx"
				template.build_cost_2[((int) (1) )] = 0;
				#line 231 "UnitTests.hx"
				template.build_duration[((int) (1) )] = 10;
				#line 233 "UnitTests.hx"
				// 9999 wood covers both purchases, 100 + 100, with plenty left over.
				this.resources.Set("wood", 9999);
				#line 235 "UnitTests.hx"
				// Create and Build both run with the clock still at the 0 set at the top of the
				// test.
				bool result = this.controller.Create(((string) (id) ), ((string) (templateId) ), default(global::haxe.lang.Function));
				#line 236 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{591.0}));
				#line 238 "UnitTests.hx"
				// Build takes the target level, 1 here, and a null callback.
				result = this.controller.Build(((string) (id) ), ((int) (1) ), default(global::haxe.lang.Function));
				#line 239 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{595.0}));
				#line 242 "UnitTests.hx"
				// Time 20 is past 10, the level-1 duration counted from time 0, so the upgrade is
				// due.
				this.controller.UpdateTime(20);
				#line 243 "UnitTests.hx"
				result = this.controller.CheckBuildCompletion(((string) (id) ));
				#line 244 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{600.0}));
				#line 246 "UnitTests.hx"
				// FinishBuildInstantly is expected to succeed even though the upgrade is already
				// due.
				result = this.controller.FinishBuildInstantly(((string) (id) ), default(global::haxe.lang.Function));
				#line 247 "UnitTests.hx"
				this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{604.0}));
				#line 249 "UnitTests.hx"
				data = this.controller.GetData(((string) (id) ));
				#line 250 "UnitTests.hx"
				bool b = ( data.bIsBuilding == 1 );
				#line 251 "UnitTests.hx"
				// Level 1 together with the cleared building flag confirms that the upgrade
				// completed.
				this.assertEquals(1, data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{610.0}));
				#line 252 "UnitTests.hx"
				this.assertFalse(b, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{611.0}));
			}
		}
		
		
		#line 255 "UnitTests.hx"
		/// <summary>
		/// Compares the static boost formula with fixed numbers. Every case uses amount 10.0 and
		/// factor 2.0. All cases but one pass timestamp 0 and last_collected_at 3600, so the
		/// measured period stays 0 to 3600 and only the boost window moves.
		/// </summary>
		public virtual void testBoostedProduction() {
			unchecked {
				#line 260 "UnitTests.hx"
				// Start values only; each case below overwrites all five before calling the
				// formula.
				int boost_timestamp = 0;
				#line 262 "UnitTests.hx"
				int timestamp = 0;
				#line 263 "UnitTests.hx"
				int last_collected_at = 0;
				#line 264 "UnitTests.hx"
				double boost_factor = 0.0;
				#line 265 "UnitTests.hx"
				int boost_duration = 0;
				#line 271 "UnitTests.hx"
				// First case: the boost covers 0 to 3600, the whole period. The expected 10.0
				// equals one full hour of regular output in testRegularProduction, not 20.0 (10.0
				// × 2.0).
				boost_timestamp = 0;
				#line 272 "UnitTests.hx"
				timestamp = 0;
				#line 273 "UnitTests.hx"
				last_collected_at = 3600;
				#line 274 "UnitTests.hx"
				boost_factor = 2.0;
				#line 275 "UnitTests.hx"
				boost_duration = 3600;
				#line 277 "UnitTests.hx"
				// The arguments go amount, boost start, timestamp, last_collected_at, factor,
				// boost length.
				double result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 278 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{633.0}));
				#line 281 "UnitTests.hx"
				// With timestamp 7200 the period lies between 3600 and 7200, after a boost that
				// ends at 3600, and the expected result falls to 0.0.
				boost_timestamp = 0;
				#line 282 "UnitTests.hx"
				timestamp = 7200;
				#line 283 "UnitTests.hx"
				last_collected_at = 3600;
				#line 284 "UnitTests.hx"
				boost_factor = 2.0;
				#line 285 "UnitTests.hx"
				boost_duration = 3600;
				#line 287 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 288 "UnitTests.hx"
				this.assertEquals(0.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{645.0}));
				#line 291 "UnitTests.hx"
				// A boost one unit longer than the period still gives 10.0, so boost time beyond
				// the period adds nothing.
				boost_timestamp = 0;
				#line 292 "UnitTests.hx"
				timestamp = 0;
				#line 293 "UnitTests.hx"
				last_collected_at = 3600;
				#line 294 "UnitTests.hx"
				boost_factor = 2.0;
				#line 295 "UnitTests.hx"
				boost_duration = 3601;
				#line 297 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 298 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{657.0}));
				#line 301 "UnitTests.hx"
				// A boost starting at 4000 begins after the period ends at 3600, so nothing is
				// expected.
				boost_timestamp = 4000;
				#line 302 "UnitTests.hx"
				timestamp = 0;
				#line 303 "UnitTests.hx"
				last_collected_at = 3600;
				#line 304 "UnitTests.hx"
				boost_factor = 2.0;
				#line 305 "UnitTests.hx"
				boost_duration = 10000;
				#line 307 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 308 "UnitTests.hx"
				this.assertEquals(0.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{669.0}));
				#line 311 "UnitTests.hx"
				// A boost of 1800 from time 0 covers half the period, and the expected result
				// halves to 5.0.
				boost_timestamp = 0;
				#line 312 "UnitTests.hx"
				timestamp = 0;
				#line 313 "UnitTests.hx"
				last_collected_at = 3600;
				#line 314 "UnitTests.hx"
				boost_factor = 2.0;
				#line 315 "UnitTests.hx"
				boost_duration = 1800;
				#line 317 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 318 "UnitTests.hx"
				this.assertEquals(5.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{681.0}));
				#line 321 "UnitTests.hx"
				boost_timestamp = 1800;
				#line 322 "UnitTests.hx"
				timestamp = 0;
				#line 323 "UnitTests.hx"
				last_collected_at = 3600;
				#line 324 "UnitTests.hx"
				boost_factor = 2.0;
				#line 325 "UnitTests.hx"
				boost_duration = 2160;
				#line 327 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 328 "UnitTests.hx"
				this.assertEquals(1.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{693.0}));
				#line 331 "UnitTests.hx"
				// A boost from 1800 that runs well past 3600 overlaps the last 1800 units of the
				// period, again half, so 5.0 is expected.
				boost_timestamp = 1800;
				#line 332 "UnitTests.hx"
				timestamp = 0;
				#line 333 "UnitTests.hx"
				last_collected_at = 3600;
				#line 334 "UnitTests.hx"
				boost_factor = 2.0;
				#line 335 "UnitTests.hx"
				boost_duration = 10000;
				#line 337 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 338 "UnitTests.hx"
				this.assertEquals(5.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{705.0}));
			}
		}
		
		
		#line 342 "UnitTests.hx"
		/// <summary>
		/// Checks the static regular formula. The expectations make the first argument an amount
		/// per 3600 units of elapsed time. Its arguments are amount, last_collected_at and then
		/// timestamp, the opposite order from the timestamp and last_collected_at pair in the
		/// boosted call.
		/// </summary>
		public virtual void testRegularProduction() {
			unchecked {
				#line 346 "UnitTests.hx"
				int last_collected_at = 0;
				#line 347 "UnitTests.hx"
				int timestamp = 0;
				#line 354 "UnitTests.hx"
				// 0 to 3600 is one full 3600-unit span, so the whole amount of 10.0 is expected.
				last_collected_at = 0;
				#line 355 "UnitTests.hx"
				timestamp = 3600;
				#line 356 "UnitTests.hx"
				double result = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(10.0, ((int) (last_collected_at) ), ((int) (timestamp) ));
				#line 357 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{721.0}));
				#line 360 "UnitTests.hx"
				// 0 to 7200 is two spans: 10 × 7200 / 3600 = 20.
				last_collected_at = 0;
				#line 361 "UnitTests.hx"
				timestamp = 7200;
				#line 362 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(10.0, ((int) (last_collected_at) ), ((int) (timestamp) ));
				#line 363 "UnitTests.hx"
				this.assertEquals(20.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{729.0}));
				#line 366 "UnitTests.hx"
				// Only the elapsed difference counts: 3600 to 7200 gives the same 10.0 as 0 to
				// 3600.
				last_collected_at = 3600;
				#line 367 "UnitTests.hx"
				timestamp = 7200;
				#line 368 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(10.0, ((int) (last_collected_at) ), ((int) (timestamp) ));
				#line 369 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{737.0}));
				#line 372 "UnitTests.hx"
				// A zero-length interval is expected to yield 0.0.
				last_collected_at = 0;
				#line 373 "UnitTests.hx"
				timestamp = 0;
				#line 374 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(10.0, ((int) (last_collected_at) ), ((int) (timestamp) ));
				#line 375 "UnitTests.hx"
				this.assertEquals(0.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{745.0}));
				#line 378 "UnitTests.hx"
				// 360 units is a tenth of 3600, so a tenth of the amount: 10 × 360 / 3600 = 1.
				last_collected_at = 0;
				#line 379 "UnitTests.hx"
				timestamp = 360;
				#line 380 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(10.0, ((int) (last_collected_at) ), ((int) (timestamp) ));
				#line 381 "UnitTests.hx"
				this.assertEquals(1.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{753.0}));
			}
		}
		
		
		#line 384 "UnitTests.hx"
		/// <summary>
		/// Checks the combined production formula. timestamp and last_collected_at are both 1800 in
		/// every case, so only the boost start and length change between cases. All cases use
		/// amount 10.0 and factor 2.0.
		/// </summary>
		public virtual void testTotalProduction() {
			unchecked {
				#line 436 "UnitTests.hx"
				int boost_timestamp = 0;
				#line 438 "UnitTests.hx"
				int timestamp = 0;
				#line 439 "UnitTests.hx"
				int last_collected_at = 0;
				#line 440 "UnitTests.hx"
				double boost_factor = 0.0;
				#line 441 "UnitTests.hx"
				int boost_duration = 0;
				#line 445 "UnitTests.hx"
				// Holds each case's result; every assignment below replaces it.
				double result = default(double);
				#line 451 "UnitTests.hx"
				// With the boost starting at 0, lengthening it from 1800 to 3600, 5400 and then
				// 7200 raises the expected total from 5.0 to 15.0, 20.0 and 25.0.
				boost_timestamp = 0;
				#line 452 "UnitTests.hx"
				timestamp = 1800;
				#line 453 "UnitTests.hx"
				last_collected_at = 1800;
				#line 454 "UnitTests.hx"
				boost_factor = 2.0;
				#line 455 "UnitTests.hx"
				boost_duration = 1800;
				#line 456 "UnitTests.hx"
				// CalculateProduction takes its arguments in the same order as
				// CalculateBoostedProduction.
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 457 "UnitTests.hx"
				this.assertEquals(5.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{775.0}));
				#line 458 "UnitTests.hx"
				boost_timestamp = 0;
				#line 459 "UnitTests.hx"
				timestamp = 1800;
				#line 460 "UnitTests.hx"
				last_collected_at = 1800;
				#line 461 "UnitTests.hx"
				boost_factor = 2.0;
				#line 462 "UnitTests.hx"
				boost_duration = 3600;
				#line 463 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 464 "UnitTests.hx"
				this.assertEquals(15.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{786.0}));
				#line 465 "UnitTests.hx"
				boost_timestamp = 0;
				#line 466 "UnitTests.hx"
				timestamp = 1800;
				#line 467 "UnitTests.hx"
				last_collected_at = 1800;
				#line 468 "UnitTests.hx"
				boost_factor = 2.0;
				#line 469 "UnitTests.hx"
				boost_duration = 5400;
				#line 470 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 471 "UnitTests.hx"
				this.assertEquals(20.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{797.0}));
				#line 472 "UnitTests.hx"
				boost_timestamp = 0;
				#line 473 "UnitTests.hx"
				timestamp = 1800;
				#line 474 "UnitTests.hx"
				last_collected_at = 1800;
				#line 475 "UnitTests.hx"
				boost_factor = 2.0;
				#line 476 "UnitTests.hx"
				boost_duration = 7200;
				#line 477 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 478 "UnitTests.hx"
				this.assertEquals(25.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{808.0}));
				#line 479 "UnitTests.hx"
				// Starting the boost at 1800 instead of 0 lowers the expected totals: 10.0 for a
				// 3600-unit boost instead of 15.0, and 20.0 for 7200 instead of 25.0.
				boost_timestamp = 1800;
				#line 480 "UnitTests.hx"
				timestamp = 1800;
				#line 481 "UnitTests.hx"
				last_collected_at = 1800;
				#line 482 "UnitTests.hx"
				boost_factor = 2.0;
				#line 483 "UnitTests.hx"
				boost_duration = 3600;
				#line 484 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 485 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{819.0}));
				#line 486 "UnitTests.hx"
				boost_timestamp = 1800;
				#line 487 "UnitTests.hx"
				timestamp = 1800;
				#line 488 "UnitTests.hx"
				last_collected_at = 1800;
				#line 489 "UnitTests.hx"
				boost_factor = 2.0;
				#line 490 "UnitTests.hx"
				boost_duration = 7200;
				#line 491 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 492 "UnitTests.hx"
				this.assertEquals(20.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{830.0}));
				#line 493 "UnitTests.hx"
				// Starting at 3600, the same 7200-unit boost is expected to give only 10.0.
				boost_timestamp = 3600;
				#line 494 "UnitTests.hx"
				timestamp = 1800;
				#line 495 "UnitTests.hx"
				last_collected_at = 1800;
				#line 496 "UnitTests.hx"
				boost_factor = 2.0;
				#line 497 "UnitTests.hx"
				boost_duration = 7200;
				#line 498 "UnitTests.hx"
				result = global::zaltanix.buildings.BuildingsController.CalculateProduction(10.0, ((int) (boost_timestamp) ), ((int) (timestamp) ), ((int) (last_collected_at) ), boost_factor, ((int) (boost_duration) ));
				#line 499 "UnitTests.hx"
				this.assertEquals(10.0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{841.0}));
			}
		}
		
		
		#line 503 "UnitTests.hx"
		/// <summary>
		/// Runs a finished building through repeated produce-and-collect cycles at rising clock
		/// times. Each cycle checks the amount produced, the amount collected and the stored
		/// balance, including the cap that resource_storage sets.
		/// </summary>
		public virtual void testProduction() {
			unchecked {
				#line 507 "UnitTests.hx"
				this.controller.UpdateTime(((int) (0) ));
				#line 509 "UnitTests.hx"
				string templateId = default(string);
				#line 510 "UnitTests.hx"
				string id = default(string);
				#line 511 "UnitTests.hx"
				global::zaltanix.buildings.BuildingStaticModel template = default(global::zaltanix.buildings.BuildingStaticModel);
				#line 512 "UnitTests.hx"
				global::zaltanix.buildings.BuildingDynamicModel data = default(global::zaltanix.buildings.BuildingDynamicModel);
				#line 513 "UnitTests.hx"
				// Two int results: result holds what ProduceResources returns and result_1 what
				// CollectResources returns.
				int result = default(int);
				#line 514 "UnitTests.hx"
				int result_1 = default(int);
				#line 517 "UnitTests.hx"
				templateId = "TAVERN";
				#line 518 "UnitTests.hx"
				// Reuses the id of the building created in testCreation.
				id = "Test_Building_Data_01";
				#line 520 "UnitTests.hx"
				template = this.controller.GetTemplate(((string) (templateId) ));
				#line 522 "UnitTests.hx"
				// A cap of 99 for level 0 is far above the single building created here.
				template.max_per_main_building_level[((int) (0) )] = 99;
				#line 524 "UnitTests.hx"
				// Level 0 produces gold at 10 per 3600 units of time and stores at most 20. Boost
				// duration 0 and factor 1.0 are set alongside.
				template.resource_produced[((int) (0) )] = "gold";
				#line 525 "UnitTests.hx"
				template.resource_production[((int) (0) )] = 10;
				#line 526 "UnitTests.hx"
				template.resource_storage[((int) (0) )] = 20;
				#line 527 "UnitTests.hx"
				template.boost_duration = 0;
				#line 528 "UnitTests.hx"
				template.boost_factor = 1.0;
				#line 530 "UnitTests.hx"
				// Pays for the build with exactly the template's level-0 costs.
				this.resources.Set(template.build_resource_1[((int) (0) )], template.build_cost_1[((int) (0) )]);
				#line 531 "UnitTests.hx"
				this.resources.Set(template.build_resource_2[((int) (0) )], template.build_cost_2[((int) (0) )]);
				#line 533 "UnitTests.hx"
				// Funds the premium resource with the amount CalculateConversionToPremium gives
				// for the level-0 build duration. FinishBuildInstantly is then expected to succeed
				// with the clock still at 0.
				this.resources.Set(this.resources.GetPremiumId(), this.resources.CalculateConversionToPremium("time", template.build_duration[((int) (0) )]));
				#line 535 "UnitTests.hx"
				bool result_2 = this.controller.Create(((string) (id) ), ((string) (templateId) ), default(global::haxe.lang.Function));
				#line 536 "UnitTests.hx"
				this.assertTrue(result_2, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{874.0}));
				#line 537 "UnitTests.hx"
				result_2 = this.controller.FinishBuildInstantly(((string) (id) ), default(global::haxe.lang.Function));
				#line 538 "UnitTests.hx"
				this.assertTrue(result_2, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{878.0}));
				#line 540 "UnitTests.hx"
				// The building has just been finished at time 0 and no time has passed, so
				// producing and collecting are both expected to yield 0.
				result = this.controller.ProduceResources(((string) (id) ));
				#line 541 "UnitTests.hx"
				result_1 = this.controller.CollectResources(((string) (id) ));
				#line 542 "UnitTests.hx"
				// data is fetched once here and read again after later calls. The stored-balance
				// asserts rely on this object reflecting what ProduceResources and
				// CollectResources change.
				data = this.controller.GetData(((string) (id) ));
				#line 543 "UnitTests.hx"
				this.assertEquals(0, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{885.0}));
				#line 544 "UnitTests.hx"
				this.assertEquals(0, result_1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{886.0}));
				#line 545 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{887.0}));
				#line 551 "UnitTests.hx"
				// 1800 units after time 0 at 10 per 3600: 10 × 1800 / 3600 = 5 produced into
				// storage.
				this.controller.UpdateTime(1800);
				#line 552 "UnitTests.hx"
				result = this.controller.ProduceResources(((string) (id) ));
				#line 553 "UnitTests.hx"
				this.assertEquals(5, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{893.0}));
				#line 554 "UnitTests.hx"
				this.assertEquals(5, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{894.0}));
				#line 557 "UnitTests.hx"
				// Collecting returns the stored 5 and is expected to empty storage.
				result_1 = this.controller.CollectResources(((string) (id) ));
				#line 558 "UnitTests.hx"
				this.assertEquals(5, result_1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{898.0}));
				#line 559 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{899.0}));
				#line 562 "UnitTests.hx"
				// Another 1800 units since production was last counted at 1800, so 5 again. The 5
				// already collected is not produced a second time.
				this.controller.UpdateTime(3600);
				#line 563 "UnitTests.hx"
				result = this.controller.ProduceResources(((string) (id) ));
				#line 564 "UnitTests.hx"
				this.assertEquals(5, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{904.0}));
				#line 565 "UnitTests.hx"
				this.assertEquals(5, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{905.0}));
				#line 568 "UnitTests.hx"
				result_1 = this.controller.CollectResources(((string) (id) ));
				#line 569 "UnitTests.hx"
				this.assertEquals(5, result_1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{909.0}));
				#line 570 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{910.0}));
				#line 573 "UnitTests.hx"
				// 14400 units since 3600 would be 40 at this rate, but storage caps at 20. Both
				// the produced amount and the stored balance are expected to be 20.
				this.controller.UpdateTime(18000);
				#line 574 "UnitTests.hx"
				result = this.controller.ProduceResources(((string) (id) ));
				#line 575 "UnitTests.hx"
				this.assertEquals(20, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{915.0}));
				#line 576 "UnitTests.hx"
				this.assertEquals(20, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{916.0}));
				#line 579 "UnitTests.hx"
				// Collecting the capped 20 is expected to leave storage at 0.
				result_1 = this.controller.CollectResources(((string) (id) ));
				#line 580 "UnitTests.hx"
				this.assertEquals(20, result_1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{919.0}));
				#line 581 "UnitTests.hx"
				this.assertEquals(0, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{920.0}));
				#line 584 "UnitTests.hx"
				// Only 360 units after 18000 gives 1 (10 × 360 / 3600). The next period is counted
				// from 18000, the last production call, even though that call's output was capped.
				this.controller.UpdateTime(18360);
				#line 585 "UnitTests.hx"
				result = this.controller.ProduceResources(((string) (id) ));
				#line 586 "UnitTests.hx"
				this.assertEquals(1, result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{925.0}));
				#line 587 "UnitTests.hx"
				this.assertEquals(1, data.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{926.0}));
			}
		}
	}
}
