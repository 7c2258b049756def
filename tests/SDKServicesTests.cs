/*
 * Tests drive the SDK wrapper layer (server parameters, user, rank, logs, redeem codes, the
 * resource pool, asset bundles, a sound group, game data and the default channel) through static
 * managers after Boot.Start. Each test resets shared state with Boot.Start and then reads the
 * results back from static properties and from the GMGSDK.Sent log. The bundle test writes packed,
 * LZMA-compressed files to a folder that stands in for the server, and lets Engine.Run advance the
 * downloads. The sound test reaches a non-public group type by reflection and calls its Update by
 * hand.
 */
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
            // Init runs after the parameters are set, and the assertions below expect it to read
            // "1" as an on flag and "3" back as an integer.
            GMGSDK.Init(GMGSDK.callback);
            Assert.True(USDKUtils.UServerData.isNeedCurrencyConfirm && USDKUtils.UServerData.isOpenChannelIcon);
            Assert.Equal(3, USDKUtils.UServerData.GetServerParamI("RandomControl", 0));

            List<bool> renamed = new List<bool>();
            // The callback records only the success flag, so the list shows how many times the
            // rename reported back and with what result.
            USDKUtils.UUser.UpdateNickName("Ann", "", (ok, data) => renamed.Add(ok));
            Assert.Equal(new[] { true }, renamed);
            Assert.Equal(("Ann", GMGSDK.user.getUid()), (USDKUtils.UUser.NickName, USDKUtils.UUser.UID));
            Assert.True(USDKUtils.UUser.IsNicknameMofifed);

            USDKUtils.URankManager.HandlePlayerScoreOnGameOver(120);
            // A distance counts as saved only when it beats the best so far: 50 beats no previous
            // value and returns true, and 30 is below 50 and returns false, so MaxDistance stays
            // 50.
            Assert.True(USDKUtils.URankManager.SaveDistance(50));
            Assert.False(USDKUtils.URankManager.SaveDistance(30));
            Assert.Equal((120f, 50f), (USDKUtils.URankManager.MaxScore, USDKUtils.URankManager.MaxDistance));

            USDKUtils.ULogSender.SendStartGameLog();
            USDKUtils.ULogSender.SendGameOverLog(true, 0, 10f, 120f, 30, 5);
            // Only the start and over entries are compared, so any other entries that GMGSDK.Sent
            // collects do not affect this check; the floats 10f and 120f are logged as "10" and
            // "120".
            Assert.Equal(new[] { "start", "over True 0 10 120 30 5" }, GMGSDK.Sent.Where(s => s.StartsWith("start") || s.StartsWith("over")));
            USDKUtils.ULogSender.SendPageLog(true, "main", "shop", "");
            // The empty last argument still gets its separating space, so the logged line ends in
            // a space.
            Assert.Equal("page True main shop ", GMGSDK.Sent.Last());
        }

        [Fact]
        public void ARedeemedCodeAddsItsRewardsOnce()
        {
            PayLayerTests.EnterGame();
            GMGUser.CDKeys["GIFT"] = new List<string> { "1_1_30", "2_3_4" };
            RedeemCodeControl redeem = new GameObject("Redeem").AddComponent<RedeemCodeControl>();
            redeem.txt = new GameObject("Code").AddComponent<TMPro.TMP_InputField>();
            redeem.txt.text = "GIFT";

            redeem.OnClickCode();
            // The second click uses the same code, and the totals asserted below are the same as
            // after one click, so a redeemed code gives nothing the second time.
            redeem.OnClickCode();

            Assert.Equal((30, 4), (DataManager.GetCount(DataID.DIAMOND), DataManager.GetLevel(DataID.MAJOR)));
        }

        [Fact]
        public void ThePoolPreloadsSpawnsAndReleases()
        {
            Boot.Start();
            GameObject pool = new GameObject("Pool");
            // The object stays inactive while its non-public poolItems list is set by reflection,
            // so that the component's start-up code, which runs on activation, already sees the
            // list.
            pool.SetActive(false);
            UResourcePool resources = pool.AddComponent<UResourcePool>();
            GameObject star = new GameObject("Star");
            typeof(UResourcePool).GetField("poolItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(resources, new List<UResourceItem> { new UResourceItem { groupName = "fx", key = "star", prefab = star, count = 3 } });
            pool.SetActive(true);
            bool loaded = false;
            UResourceManager.StartLoad(percent => { }, () => loaded = true);
            // Loading goes through engine frames, and 0.2 s of run time is enough for the test to
            // see the completion callback.
            Engine.Run(0.2f);
            Assert.True(loaded);

            GameObject first = UResourceManager.Spawn("fx", "star");
            Assert.True(first.activeSelf);
            // The spawned clone's name carries its group and key after "TAG:", joined by an
            // underscore.
            Assert.Equal("Star(Clone) TAG:fx_star", first.name);
            UResourceManager.ReSpawn(first);
            Assert.False(first.activeSelf);
            UResourceManager.Release("fx", "star");
            // After Release the group and key are gone, so Spawn returns null rather than a new
            // clone.
            Assert.Null(UResourceManager.Spawn("fx", "star"));
        }

        [Fact]
        public void BundlesDownloadVerifyCacheAndLoadFromAFolder()
        {
            Boot.Start();
            string served = Boot.NewDataPath();
            Directory.CreateDirectory(served);
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("panel.txt").Open()))
                writer.Write("hello");
            // The served bundle is the zip with every byte inverted.
            byte[] bundle = zip.ToArray().Select(b => (byte)~b).ToArray();
            // The checksum written into the info line is the plain sum of the inverted bundle
            // bytes, the same kind of sum that Pack appends.
            ulong crc = (ulong)bundle.Sum(b => (long)b);
            File.WriteAllBytes(Path.Combine(served, "1_time"), Pack(Encoding.UTF8.GetBytes("2")));
            // The info text is a version line followed by one line per bundle: name, checksum and
            // length, separated by commas.
            File.WriteAllBytes(Path.Combine(served, "1_info"), Pack(Lzma(Pack(Encoding.UTF8.GetBytes("2\n$ui," + crc + "," + bundle.Length)))));
            File.WriteAllBytes(Path.Combine(served, "1_$ui"), Pack(Lzma(bundle)));

            GameObject go = new GameObject("ABManager");
            // The server path is a file URL ending in a slash, so that appending names such as
            // "1_info" points into the served folder.
            typeof(UAssetBundleManager).GetField("serverPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go.AddComponent<UAssetBundleManager>(), "file://" + served + "/");
            List<bool> done = new List<bool>();
            UAssetBundleManager.SetCompleteCallback(done.Add);
            UAssetBundleManager.DownAsset(true);
            Engine.Run(0.5f);

            Assert.Equal(new[] { true }, done);
            // The downloaded bundle is expected to be cached under persistentDataPath with its
            // served file name.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "1_$ui")));
            // The entry is written as "panel.txt" and read as "$ui/Panel.txt", so the test expects
            // the asset lookup to ignore case.
            Assert.Equal("hello", UAssetBundleManager.GetAsset<TextAsset>("$ui/Panel.txt").text);
        }

        /// <summary>
        /// Pack inverts every byte and appends the sum of the inverted bytes as an 8-byte ulong in
        /// the machine's byte order. For example, the input { 0x00 } becomes { 0xFF } followed by
        /// the 8 bytes of 255.
        /// </summary>
        private static byte[] Pack(byte[] plain)
        {
            byte[] stored = plain.Select(b => (byte)~b).ToArray();
            ulong sum = (ulong)stored.Sum(b => (long)b);
            return stored.Concat(BitConverter.GetBytes(sum)).ToArray();
        }

        private static byte[] Lzma(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            LZMA.Compress(new MemoryStream(data), output, null);
            return output.ToArray();
        }

        [Fact]
        public void SoundChannelsHandIntrosToLoopsYieldToPriorityAndFade()
        {
            Boot.Start();
            Type groupType = typeof(UDataSoundProp).Assembly.GetType("USoundGroup");
            object group = Activator.CreateInstance(groupType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new GameObject("Sounds"), 1 }, null);
            Func<string, object[], object> call = (name, args) => groupType.InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, group, args);
            // The group is built with Activator rather than as a component, so the test advances
            // it itself: 30 frames of 0.05 s each make 1.5 s, with Update called after every
            // frame.
            Action run = () => { for (int i = 0; i < 30; i++) { Engine.Frame(0.05f); call("Update", new object[0]); } };
            UDataSoundProp intro = Sound("intro", 0, false), loop = Sound("loop", 0, true), low = Sound("low", 0, false), high = Sound("high", 5, false);
            bool introDone = false, faded = false;

            call("Play", new object[] { intro, loop, 0f, (Action)(() => introDone = true) });
            run();
            Assert.True(introDone);
            // The loop that took over from the intro still holds the channel, and a plain sound of
            // equal priority gets null instead of a channel.
            Assert.Null(call("Play", new object[] { low }));
            call("FadeOut", new object[] { loop, 1f, (Action)(() => faded = true) });
            run();
            Assert.True(faded);
            Assert.False((bool)call("IsPlaying", new object[0]));

            Assert.NotNull(call("Play", new object[] { low }));
            // A priority of 5 takes over from the playing low sound, and after that the low sound
            // is refused.
            Assert.NotNull(call("Play", new object[] { high }));
            Assert.Null(call("Play", new object[] { low }));
            Assert.True((bool)call("IsPlayingSound", new object[] { high }));

            // A loop that ends within its fade-out frees its channel.
            call("Stop", new object[] { high });
            call("Play", new object[] { low, Sound("tail", 0, false), 0f, null });
            call("FadeOut", new object[] { low, 5f, null });
            run();
            // The two runs give 3 s in all, so the one-second tail ends well inside the 5 s fade.
            run();
            Assert.False((bool)call("IsPlaying", new object[0]));

            // A sound below the origin on every axis still plays where it is.
            object channel = call("Play", new object[] { low, new Vector3(-4, -1, -4) });
            // The channel's AudioSource property is non-public, so it is read through reflection.
            AudioSource source = (AudioSource)channel.GetType().GetProperty("AudioSource", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel);
            Assert.Equal(1f, source.spatialBlend);
            Assert.Equal(new Vector3(-4, -1, -4), source.transform.position);
        }

        private static UDataSoundProp Sound(string name, int priority, bool loop)
        {
            // Every clip lasts one second, so one 1.5 s run is enough to finish the intro.
            return new UDataSoundProp { clip = new AudioClip { name = name, length = 1f }, priority = priority, loop = loop };
        }

        [Fact]
        public void GameDataRaisesItsEventAndAGameClearsItsOwnValues()
        {
            Boot.Start();
            List<int> changed = new List<int>();
            // The handler keeps only the data id of each change event it receives.
            OnEvent listener = (sender, evt) => changed.Add(((UGameDataChanedEvent)evt).dataId);
            UGameDataManager.addListener(7, listener);
            UGameDataManager.setVal(7, 5);
            UGameDataManager.addVal(7, 3);
            UGameDataManager.setVal(1001, 2.5f);
            UGameDataManager.OnStartGame();
            UGameDataManager.removeListener(7, listener);
            UGameDataManager.setVal(7, 1);

            // setVal and addVal on id 7 each raise one event; the final setVal comes after
            // removeListener, so it is not recorded.
            Assert.Equal(new[] { 7, 7 }, changed);
            Assert.Equal(1, UGameDataManager.getVali(7));
            // The value set on 1001 before OnStartGame reads back as -1 afterwards, as the test
            // expects from the start of a game.
            Assert.Equal(-1f, UGameDataManager.getValf(1001));
        }

        [Fact]
        public void TheDefaultChannelLogsInAndExitsThroughTheSDK()
        {
            Boot.Start();
            USDKManager.Instance.sdkInstance.Login();
            USDKManager.Instance.sdkInstance.ExitGame();

            Assert.Equal(UGameChannel.默认, USDKUtils.curChannel);
            Assert.Equal("exit", GMGSDK.Sent.Last());
        }
    }
}
