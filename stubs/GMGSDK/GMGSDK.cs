// Stands in for the publisher's GMGSDK: init and its events, server params, the user, CD keys, logs, ads and the charge.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public static class GMGSDK
{
    public static event Action<string> OnGotPackageListDataEvent;
    public static event Action<string> OnGMGMissOrderEvent;

    public static GMGUser user;
    public static object callback;

    /// <summary>The control params that the publisher's server hands out (host and tests set them).</summary>
    public static Dictionary<string, string> ServerParams = new Dictionary<string, string>();
    /// <summary>What the SDK was sent: logs, charges, ads.</summary>
    public static List<string> Sent = new List<string>();
    /// <summary>Only a test's own call sets this: then a charge answers paid.</summary>
    public static bool AnswerPaid;

    public static void Reset()
    {
        OnGotPackageListDataEvent = null;
        OnGMGMissOrderEvent = null;
        user = null;
        callback = null;
        ServerParams = new Dictionary<string, string>();
        Sent = new List<string>();
        AnswerPaid = false;
    }

    /// <summary>
    /// Signs the player in and then hands out the control params as the package list data.
    /// </summary>
    public static void Init(object sdkCallback)
    {
        callback = sdkCallback;
        user = new GMGUser();
        Sent.Add("init");
        if (OnGotPackageListDataEvent != null)
        {
            OnGotPackageListDataEvent(JsonConvert.SerializeObject(new Dictionary<string, object> { { "status", 1 }, { "param", ServerParams } }));
        }
    }

    /// <summary>
    /// Hands the orders paid outside the game to the listeners, as {"chargeId":count}.
    /// </summary>
    public static void SendMissOrders(Dictionary<string, int> orders)
    {
        if (OnGMGMissOrderEvent != null)
        {
            OnGMGMissOrderEvent(JsonConvert.SerializeObject(orders));
        }
    }

    public static bool GetServerParamB(string key, bool defaultVal)
    {
        string value;
        if (!ServerParams.TryGetValue(key, out value)) return defaultVal;
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    public static int GetServerParamI(string key, int defaultVal)
    {
        string value;
        int result;
        return ServerParams.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultVal;
    }

    public static float GetServerParamF(string key, float defaultVal)
    {
        string value;
        float result;
        return ServerParams.TryGetValue(key, out value) && float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : defaultVal;
    }

    public static string GetServerParamS(string key, string defaultVal)
    {
        string value;
        return ServerParams.TryGetValue(key, out value) ? value : defaultVal;
    }

    /// <summary>
    /// Opens the game's store page; recorded, no store is shown.
    /// </summary>
    public static void jumpToGP()
    {
        Sent.Add("jumpToGP");
    }

    public static void SendStartGameLog()
    {
        Sent.Add("start");
    }

    public static void SendGameOverLog(bool isWin, int reviveCount, float distance, float score, int gameTimeSeconds, int coinCollection)
    {
        Sent.Add("over " + isWin + " " + reviveCount + " " + distance + " " + score + " " + gameTimeSeconds + " " + coinCollection);
    }

    public static void SendConsumeLog(bool isBuy, int cost, int costItemId, int forItemId, int page)
    {
        Sent.Add("consume " + isBuy + " " + cost + " " + costItemId + " " + forItemId + " " + page);
    }

    public static void SendPageLog(bool isPage, string from, string to, string mark)
    {
        Sent.Add("page " + isPage + " " + from + " " + to + " " + mark);
    }

    /// <summary>
    /// The charge: no money moves here, so it answers unpaid unless a test has set AnswerPaid.
    /// </summary>
    public static void DoCharge(int chargeId, bool isBuyItem, int forItemId, int page, Action<bool> onResult)
    {
        Sent.Add("charge " + chargeId + " " + isBuyItem + " " + forItemId + " " + page);
        onResult(AnswerPaid);
    }

    public static void ExitGame()
    {
        Sent.Add("exit");
    }

    /// <summary>A video is always available.</summary>
    public static bool checkCanDisplayVideoEnter(int placement)
    {
        return true;
    }

    /// <summary>Reports the video as watched to its end; no ad is shown.</summary>
    public static void ShowAdAndVideo(int placement, Action<bool, int, AdPlayResultCode, float> onResult)
    {
        Sent.Add("video " + placement);
        onResult(true, placement, AdPlayResultCode.USER_COMPLETE, 0f);
    }
}

public enum AdPlayResultCode
{
    USER_COMPLETE,
    USER_SKIP,
    NO_AD,
}

public class GRewardItem
{
    public int itemId;
    public int count;
}

/// <summary>
/// The signed-in player of the publisher's account service.
/// </summary>
public class GMGUser
{
    /// <summary>The codes the account service would redeem: code → reward entries "kind_id_count".</summary>
    public static Dictionary<string, List<string>> CDKeys = new Dictionary<string, List<string>>();

    private static int nextUid = 100000001;
    private string uid = (nextUid++).ToString();
    private string nickName = "";

    public string getChannelId()
    {
        return "0";
    }

    public string getUid()
    {
        return uid;
    }

    public string getNickName()
    {
        return nickName;
    }

    public void updateUserInfo(string nickName, string phone, Action<bool, string> onResult)
    {
        if (!string.IsNullOrEmpty(nickName)) this.nickName = nickName;
        onResult(true, JsonConvert.SerializeObject(new Dictionary<string, object> { { "status", 1 }, { "nickname", this.nickName } }));
    }

    /// <summary>
    /// Redeems a code once: its rewards as {"status":1,"data":[...]}, or status 0 for an unknown or used code.
    /// </summary>
    public void getCDKey(string code, Action<string, List<GRewardItem>> onResult)
    {
        List<string> rewards;
        if (code == null || !CDKeys.TryGetValue(code, out rewards))
        {
            onResult("{\"status\":0}", new List<GRewardItem>());
            return;
        }
        CDKeys.Remove(code);
        List<GRewardItem> items = new List<GRewardItem>();
        foreach (string reward in rewards)
        {
            string[] parts = reward.Split('_');
            if (parts.Length >= 3 && parts[0] == "1") items.Add(new GRewardItem { itemId = int.Parse(parts[1]), count = int.Parse(parts[2]) });
        }
        onResult(JsonConvert.SerializeObject(new Dictionary<string, object> { { "status", 1 }, { "data", rewards } }), items);
    }

    public void showMailDialog()
    {
    }

    public int getNeverReadMailNum()
    {
        return 0;
    }

    public string getAbout()
    {
        return "";
    }

    public string getHelp()
    {
        return "";
    }
}
