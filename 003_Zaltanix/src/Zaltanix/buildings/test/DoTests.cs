/*
 * Entry point for the building unit tests: main adds a UnitTests instance to a haxe.unit
 * TestRunner and runs it. Both constructors and the static constructor hook do nothing.
 */
using haxe.lang;
using haxe.unit;

namespace zaltanix.buildings.test
{
public class DoTests : HxObject
{
			public DoTests(EmptyObject empty)
	{
	}

		
			public DoTests()
	{
		zaltanix.buildings.test.DoTests.__hx_ctor_zaltanix_buildings_test_DoTests(this);
	}

		
			public static void __hx_ctor_zaltanix_buildings_test_DoTests(zaltanix.buildings.test.DoTests __hx_this)
	{
	}

		
			public static void main()
	{
		TestRunner runner = new TestRunner();
		runner.add(new UnitTests());
		runner.run();
	}

} // end of class DoTests
}
