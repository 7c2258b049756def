/*
 * Lets the haxe runtime reach members of the UnitTests test case by name hash. __hx_getField
 * returns a Closure bound to this instance for each test method and for setup, and returns the
 * current value of resources or controller. __hx_invokeField calls the matching test method
 * directly and returns null. For setup it instead hands the name and argument array to
 * Runtime.slowCallField and returns that result. __hx_getFields lists only the two data fields.
 * Any hash not matched here is passed to haxe.unit.TestCase, so the base keeps handling its own
 * members and deciding what happens for unknown names.
 */
using haxe.lang;
using haxe.root;

namespace zaltanix.buildings.test {
	public partial class UnitTests : haxe.unit.TestCase {
		/// <summary>
		/// A new Closure is allocated on every lookup, so two reads of the same method name give
		/// different objects that wrap the same instance. Each closure carries the instance, the
		/// method name and its hash, so a later call through it can be dispatched by those values.
		/// The hash in each case must belong to the string beside it; renaming a test means
		/// changing both, here and in __hx_invokeField.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) {
			switch (hash) {
				case 2081414863:
					return new global::haxe.lang.Closure(this, "testRemoveResources", 2081414863);
				case 291352539:
					return new global::haxe.lang.Closure(this, "testClear", 291352539);
				case 1164643555:
					return new global::haxe.lang.Closure(this, "testMaxUpgradeWithFinish", 1164643555);
				case 1368772766:
					return new global::haxe.lang.Closure(this, "testMaxUpgradeWithBuild", 1368772766);
				case 918693804:
					return new global::haxe.lang.Closure(this, "testCapacity", 918693804);
				case 1223201839:
					return new global::haxe.lang.Closure(this, "testProductionWithCorruptedBuilding", 1223201839);
				case 1220318780:
					return new global::haxe.lang.Closure(this, "testProduceWhileCreating", 1220318780);
				case 693223018:
					return new global::haxe.lang.Closure(this, "testSimpleBuild", 693223018);
				case 1213467814:
					return new global::haxe.lang.Closure(this, "testBuildWithMixedTime", 1213467814);
				case 829394992:
					return new global::haxe.lang.Closure(this, "testBuildWithNoTime", 829394992);
				case 845951365:
					return new global::haxe.lang.Closure(this, "testCreationWithNoTime", 845951365);
				case 118088797:
					return new global::haxe.lang.Closure(this, "testFreeFinishInstantly", 118088797);
				case 1863414099:
					return new global::haxe.lang.Closure(this, "testBuildInstantlyWhileBuilding", 1863414099);
				case 414928650:
					return new global::haxe.lang.Closure(this, "testCreateInstantlyWhileCreating", 414928650);
				case 2071760222:
					return new global::haxe.lang.Closure(this, "testFreeBuildInstantly", 2071760222);
				case 1341963312:
					return new global::haxe.lang.Closure(this, "testFreeBuild", 1341963312);
				case 1584275604:
					return new global::haxe.lang.Closure(this, "testFreeCreateInstantly", 1584275604);
				case 1453483962:
					return new global::haxe.lang.Closure(this, "testFreeCreate", 1453483962);
				case 1974891540:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForFinishInstant", 1974891540);
				case 788470477:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForBuildInstant", 788470477);
				case 1691867764:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForBuild", 1691867764);
				case 59248542:
					return new global::haxe.lang.Closure(this, "testWorkerNotRequiredForCreateInstant", 59248542);
				case 291792011:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForCreateInstant", 291792011);
				case 852844020:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForCreateFail", 852844020);
				case 25281782:
					return new global::haxe.lang.Closure(this, "testWorkerRequiredForCreate", 25281782);
				case 868165881:
					return new global::haxe.lang.Closure(this, "testXpReward", 868165881);
				case 39792272:
					return new global::haxe.lang.Closure(this, "testCancelUpgrade", 39792272);
				case 1991088107:
					return new global::haxe.lang.Closure(this, "testMixedUpgradeWithNoResources", 1991088107);
				case 1841519582:
					return new global::haxe.lang.Closure(this, "testInstantlyUpgradeWithNoResources", 1841519582);
				case 2094148399:
					return new global::haxe.lang.Closure(this, "testInstantlyUpgradeWithRegularResources", 2094148399);
				case 1555889861:
					return new global::haxe.lang.Closure(this, "testInstantlyUpgradeWithOnlyPremium", 1555889861);
				case 867160067:
					return new global::haxe.lang.Closure(this, "testInstantlyCreationWithNoResources", 867160067);
				case 1886753002:
					return new global::haxe.lang.Closure(this, "testInstantlyCreationWithRegularResources", 1886753002);
				case 600889552:
					return new global::haxe.lang.Closure(this, "testInstantlyCreationOnlyPremium", 600889552);
				case 2087001600:
					return new global::haxe.lang.Closure(this, "testCancelBuilding", 2087001600);
				case 440937027:
					return new global::haxe.lang.Closure(this, "testInstantBuilding", 440937027);
				case 812487379:
					return new global::haxe.lang.Closure(this, "testProductionPrecision", 812487379);
				case 208829913:
					return new global::haxe.lang.Closure(this, "testCombinedProductionWhenFull", 208829913);
				case 1780260430:
					return new global::haxe.lang.Closure(this, "testCombinedProductionFail", 1780260430);
				case 93802576:
					return new global::haxe.lang.Closure(this, "testCombinedProduction", 93802576);
				case 1353952491:
					return new global::haxe.lang.Closure(this, "testProduction", 1353952491);
				case 1987323563:
					return new global::haxe.lang.Closure(this, "testTotalProduction", 1987323563);
				case 1431331523:
					return new global::haxe.lang.Closure(this, "testRegularProduction", 1431331523);
				case 961477161:
					return new global::haxe.lang.Closure(this, "testBoostedProduction", 961477161);
				case 536519274:
					return new global::haxe.lang.Closure(this, "testUpgrade", 536519274);
				case 359419265:
					return new global::haxe.lang.Closure(this, "testCheckUnfinished", 359419265);
				case 1432825000:
					return new global::haxe.lang.Closure(this, "testCheckFinished", 1432825000);
				case 520007313:
					return new global::haxe.lang.Closure(this, "testCreation", 520007313);
				case 602772958:
					return new global::haxe.lang.Closure(this, "testUpgradeBuildingStillBuilding", 602772958);
				case 1943780094:
					return new global::haxe.lang.Closure(this, "testUpgradeBuilding", 1943780094);
				case 489552605:
					return new global::haxe.lang.Closure(this, "testCreateVarious", 489552605);
				case 1167896910:
					return new global::haxe.lang.Closure(this, "testBuildingUpgradeLevel", 1167896910);
				case 1425793237:
					return new global::haxe.lang.Closure(this, "testCreateBuildingWithTime", 1425793237);
				case 1914037174:
					return new global::haxe.lang.Closure(this, "testCreateBuildingWithNoTime", 1914037174);
				case 334300826:
					return new global::haxe.lang.Closure(this, "testCreateBuildingUsedId", 334300826);
				case 1953742032:
					return new global::haxe.lang.Closure(this, "testCreateBuildingInvalidId", 1953742032);
				// setup is listed as a closure like the tests. When it is called, though,
				// __hx_invokeField routes it through the runtime's slower reflective call rather
				// than a direct call.
				case 2049945213:
					return new global::haxe.lang.Closure(this, "setup", 2049945213);
				// resources and controller are returned as stored values, not closures, because
				// they are data fields rather than methods.
				case 967890917:
					return this.resources;
				case 79599772:
					return this.controller;
				// The throwErrors and isCheck flags are passed on unchanged, so the base alone
				// decides whether an unmatched name throws or yields a missing value.
				default:
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
			}
		}

		/// <summary>
		/// Every test method here is called with no arguments, so dynargs is ignored for them. Only
		/// setup receives the array.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) {
			switch (hash) {
				case 2049945213:
					// Returns straight away with whatever the reflective call produced, so this
					// case never reaches the null return at the end of the method.
					return global::haxe.lang.Runtime.slowCallField(this, field, dynargs);
				// Each case here must use the same hash as the matching closure in __hx_getField.
				// For example, testRemoveResources uses 2081414863 in both methods. If a test gets
				// a closure case but no invoke case, calling the closure falls to the base class
				// instead of running the test.
				case 2081414863:
					this.testRemoveResources();
					break;
				case 291352539:
					this.testClear();
					break;
				case 1164643555:
					this.testMaxUpgradeWithFinish();
					break;
				case 1368772766:
					this.testMaxUpgradeWithBuild();
					break;
				case 918693804:
					this.testCapacity();
					break;
				case 1223201839:
					this.testProductionWithCorruptedBuilding();
					break;
				case 1220318780:
					this.testProduceWhileCreating();
					break;
				case 693223018:
					this.testSimpleBuild();
					break;
				case 1213467814:
					this.testBuildWithMixedTime();
					break;
				case 829394992:
					this.testBuildWithNoTime();
					break;
				case 845951365:
					this.testCreationWithNoTime();
					break;
				case 118088797:
					this.testFreeFinishInstantly();
					break;
				case 1863414099:
					this.testBuildInstantlyWhileBuilding();
					break;
				case 414928650:
					this.testCreateInstantlyWhileCreating();
					break;
				case 2071760222:
					this.testFreeBuildInstantly();
					break;
				case 1341963312:
					this.testFreeBuild();
					break;
				case 1584275604:
					this.testFreeCreateInstantly();
					break;
				case 1453483962:
					this.testFreeCreate();
					break;
				case 1974891540:
					this.testWorkerRequiredForFinishInstant();
					break;
				case 788470477:
					this.testWorkerRequiredForBuildInstant();
					break;
				case 1691867764:
					this.testWorkerRequiredForBuild();
					break;
				case 59248542:
					this.testWorkerNotRequiredForCreateInstant();
					break;
				case 291792011:
					this.testWorkerRequiredForCreateInstant();
					break;
				case 852844020:
					this.testWorkerRequiredForCreateFail();
					break;
				case 25281782:
					this.testWorkerRequiredForCreate();
					break;
				case 868165881:
					this.testXpReward();
					break;
				case 39792272:
					this.testCancelUpgrade();
					break;
				case 1991088107:
					this.testMixedUpgradeWithNoResources();
					break;
				case 1841519582:
					this.testInstantlyUpgradeWithNoResources();
					break;
				case 2094148399:
					this.testInstantlyUpgradeWithRegularResources();
					break;
				case 1555889861:
					this.testInstantlyUpgradeWithOnlyPremium();
					break;
				case 867160067:
					this.testInstantlyCreationWithNoResources();
					break;
				case 1886753002:
					this.testInstantlyCreationWithRegularResources();
					break;
				case 600889552:
					this.testInstantlyCreationOnlyPremium();
					break;
				case 2087001600:
					this.testCancelBuilding();
					break;
				case 440937027:
					this.testInstantBuilding();
					break;
				case 812487379:
					this.testProductionPrecision();
					break;
				case 208829913:
					this.testCombinedProductionWhenFull();
					break;
				case 1780260430:
					this.testCombinedProductionFail();
					break;
				case 93802576:
					this.testCombinedProduction();
					break;
				case 1353952491:
					this.testProduction();
					break;
				case 1987323563:
					this.testTotalProduction();
					break;
				case 1431331523:
					this.testRegularProduction();
					break;
				case 961477161:
					this.testBoostedProduction();
					break;
				case 536519274:
					this.testUpgrade();
					break;
				case 359419265:
					this.testCheckUnfinished();
					break;
				case 1432825000:
					this.testCheckFinished();
					break;
				case 520007313:
					this.testCreation();
					break;
				case 602772958:
					this.testUpgradeBuildingStillBuilding();
					break;
				case 1943780094:
					this.testUpgradeBuilding();
					break;
				case 489552605:
					this.testCreateVarious();
					break;
				case 1167896910:
					this.testBuildingUpgradeLevel();
					break;
				case 1425793237:
					this.testCreateBuildingWithTime();
					break;
				case 1914037174:
					this.testCreateBuildingWithNoTime();
					break;
				case 334300826:
					this.testCreateBuildingUsedId();
					break;
				case 1953742032:
					this.testCreateBuildingInvalidId();
					break;
				// Hashes for names this part does not handle, including resources and controller,
				// go to TestCase's invoke handling.
				default:
					return base.__hx_invokeField(field, hash, dynargs);
			}

			// Test methods return nothing, so every direct call ends here with null as its dynamic
			// result.
			return null;
		}

		/// <summary>
		/// Only the two data fields are listed; the test methods and setup are reachable through
		/// __hx_getField but are not reported as fields. The base class's names are appended after
		/// these two.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array baseArr) {
			{
				baseArr.push("resources");
				baseArr.push("controller");
				{
					base.__hx_getFields(baseArr);
				}
			}
		}

	}

}
