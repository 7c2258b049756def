/*
 * Drives the local gacha draw with an inline definition of two categories and one gacha. That
 * gacha's first row has weight zero, and its second row sets force_total 25 over columns 1 and 2.
 * Launch returns the prizes as a JSON string, which is parsed and checked for type, json choice
 * and the forced sum; an unknown gacha name gives null.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class GachaTests
    {
        [Fact]
        public void TheLocalDrawRollsEachRowAndBalancesTheForcedTotal()
        {
            Boot.Start();
            var gacha = new zaltanix.gacha.GachaController();
            // The third prize has probability 0, hence the count of 2. The coins row's json may
            // come out as a or b, and the two forced quantities must add up to 25.
            gacha.SetDefinition(@"{""categories"": {""coins"": [{""type"": ""gold"", ""json"": ""%a,b""}], ""gems"": [{""type"": ""gems"", ""json"": ""c""}]},
                ""gachas"": {""basic"": [{""id"": ""c1"", ""weight"": 0, ""prizes"": []}, {""id"": ""c2"", ""weight"": 5, ""force_total"": 25, ""force_total_columns"": [1, 2], ""prizes"": [
                    {""category"": ""coins"", ""qty"": 1, ""force_qty"": ""10-20"", ""probability"": 1},
                    {""category"": ""gems"", ""qty"": 1, ""force_qty"": ""10-20"", ""probability"": 1},
                    {""category"": ""gems"", ""qty"": 3, ""force_qty"": ""7"", ""probability"": 0}]}]}}");

            var prizes = JArray.Parse(gacha.Launch("basic"));

            Assert.Equal(2, prizes.Count);
            Assert.Equal("gold", (string)prizes[0]["type"]);
            Assert.Contains((string)prizes[0]["json"], new[] { "a", "b" });
            Assert.Equal("gems", (string)prizes[1]["type"]);
            Assert.Equal(25, (int)prizes[0]["value"] + (int)prizes[1]["value"]);
            Assert.Null(gacha.Launch("unknown"));
        }
    }
}
