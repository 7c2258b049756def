using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PayLayerTests
    {
        [Fact]
        public void CountsAndLevelsAreKeptEncodedAndUseCountRefusesWhenShort()
        {
            string data = Boot.NewDataPath();
            Boot.Start(data);
            DataManager.AddCount(DataID.MAJOR, 5);
            DataManager.AddLevel(DataID.MAJOR, 1);
            Assert.False(DataManager.UseCount(DataID.MAJOR, 7));
            Assert.True(DataManager.UseCount(DataID.MAJOR, 2));
            Assert.False(PlayerPrefs.HasKey("DataManagerC3"));

            Boot.Start(data);
            Assert.Equal((3, 1), (DataManager.GetCount(DataID.MAJOR), DataManager.GetLevel(DataID.MAJOR)));
            Assert.Equal(5, DataManager.GetPayLevel(DataID.MAJOR).priceInDiamond);
        }
    }
}
