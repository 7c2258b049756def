using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UTools;
using Xunit;

namespace Game.Tests
{
    public class SDKServicesTests
    {
        [Fact]
        public void ServerParamsUserRankAndLogsGoThroughTheSDK()
        {
            Boot.Start();
            GMGSDK.ServerParams["showConfigDialog"] = "1";
            GMGSDK.ServerParams["channelIcon"] = "1";
            GMGSDK.ServerParams["RandomControl"] = "3";
            GMGSDK.Init(GMGSDK.callback);
            Assert.True(USDKUtils.UServerData.isNeedCurrencyConfirm && USDKUtils.UServerData.isOpenChannelIcon);
            Assert.Equal(3, USDKUtils.UServerData.GetServerParamI("RandomControl", 0));

            List<bool> renamed = new List<bool>();
            USDKUtils.UUser.UpdateNickName("Ann", "", (ok, data) => renamed.Add(ok));
            Assert.Equal(new[] { true }, renamed);
            Assert.Equal(("Ann", GMGSDK.user.getUid()), (USDKUtils.UUser.NickName, USDKUtils.UUser.UID));
            Assert.True(USDKUtils.UUser.IsNicknameMofifed);

            USDKUtils.URankManager.HandlePlayerScoreOnGameOver(120);
            Assert.True(USDKUtils.URankManager.SaveDistance(50));
            Assert.False(USDKUtils.URankManager.SaveDistance(30));
            Assert.Equal((120f, 50f), (USDKUtils.URankManager.MaxScore, USDKUtils.URankManager.MaxDistance));

            USDKUtils.ULogSender.SendStartGameLog();
            USDKUtils.ULogSender.SendGameOverLog(true, 0, 10f, 120f, 30, 5);
            Assert.Equal(new[] { "start", "over True 0 10 120 30 5" }, GMGSDK.Sent.Where(s => s.StartsWith("start") || s.StartsWith("over")));
            USDKUtils.ULogSender.SendPageLog(true, "main", "shop", "");
            Assert.Equal("page True main shop ", GMGSDK.Sent.Last());
        }
    }
}
