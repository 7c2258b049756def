/*
 * Runs the building self-tests in a started host, capturing the Haxe runner's printed report and
 * requiring eight tests with none failed.
 */
using Xunit;

namespace Game.Tests
{
    public class BuildingTests
    {
        [Fact]
        public void TheBuildingSelfTestsPassThroughTheHaxeRunner()
        {
            Boot.Start();
            string report = "";
            var print = haxe.unit.TestRunner.print;
            haxe.unit.TestRunner.print = v => report += v;
            try { zaltanix.buildings.test.DoTests.main(); }
            finally { haxe.unit.TestRunner.print = print; }
            Assert.Contains("OK 8 tests, 0 failed, 8 success", report);
        }
    }
}
