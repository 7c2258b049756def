/*
 * Sends analytics logs for play sessions, consumption, payments and page jumps through GMGSDK, and
 * tracks which UI page is on top so each log can carry a page id. ULogManager requests per-type
 * on/off flags from UAldenia in Initialize and subscribes to UPayment, so each successful payment
 * produces a payment log. ULogPage components push and pop their ids on ULogPageManager's stack as
 * they are enabled and disabled. ULogData.Get stamps that top page id into log data when the
 * caller gives none. ULogData.IsNullOrEmpty is the shared check that reports incomplete data
 * before a consume or payment log goes out.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

class ULogManager
{
    /// <summary>
    /// Server-sent flags, one per log type in server order; stays null until onGotInitLog receives
    /// a successful, non-empty reply.
    /// </summary>
    int[] logsFlag;

    Dictionary<string, object> logData;

    /// <summary>
    /// Requests the flags asynchronously and hooks payment results, so UAldenia and UPayment must
    /// already exist when this runs.
    /// </summary>
    internal void Initialize() {
        UAldenia.Instance.initLogFlag(onGotInitLog);

        UPayment.Instance.OnPayEvent += OnPayResult;
    }
    /// <summary>
    /// Log type values are treated as 1-based: a type whose value is n reads logsFlag[n-1], and a
    /// flag of 1 means on. With three flags only values up to 3 pass the bounds check, and before
    /// any flags arrive every type counts as off.
    /// </summary>
    bool IsLogOn(ULogType logType) {
        return logsFlag != null && logType <= (ULogType)logsFlag.Length && logsFlag[(int)logType - 1] == 1;
    }
    internal void onGotInitLog(string data) {
        if (string.IsNullOrEmpty(data))
            return;

        Dictionary<string, object> mRoot = Json.Deserialize(data) as Dictionary<string, object>;
        // Any failure here is swallowed and leaves logsFlag as it was, for example null or
        // non-object JSON, a missing key or a non-numeric flag; an empty data list also keeps the
        // previous flags.
        try {
            if (mRoot["status"] + "" == "1") {
                List<object> logsData = mRoot["data"] as List<object>;
                if (logsData.Count > 0) {
                    logsFlag = new int[logsData.Count];
                    for (int i = 0; i < logsData.Count; i++) {
                        logsFlag[i] = int.Parse(logsData[i] + "");
                    }
                }
            }
        }
        catch (Exception) {
        }
    }
    private void InitLog(ULogType type) {
    }
    private void SendLog(ULogType type) {
    }

    private void OnSendLogResult(string result) {
    }
    private void CallMethod(string method, string param) {
    }
    private void CallMethod(string method, int param) {
    }
    private void CallMethod(string method, float param) {
    }


    //********************************************************************************
    // 开始游戏
    //********************************************************************************
    internal void SendStartGameLog() {
        // -100 is the start marker that SendPlayLog checks for; the other arguments are
        // placeholders.
        SendPlayLog(-100, -1, -1, -1, 0, 0);
    }

    //********************************************************************************
    // 游戏结束
    //********************************************************************************
    internal void SendGameOverLog(bool isWin, int revieveCount, float distance, float score, int gameTimeSeconds, int coinCollection) {
        // Maps a win to code 1 and a loss to 0, so the code > 0 test in SendPlayLog recovers the
        // win flag.
        SendPlayLog(isWin ? 1 : 0, revieveCount, distance, score, gameTimeSeconds, coinCollection);
    }
    private void SendPlayLog(int code, int revieveCount, float distance, float score, int gameTimeSeconds, int coinCollection) {

        // With no network the log is dropped, not queued.
        if (!UAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        // Each sender brackets its GMGSDK call between InitLog and SendLog for the same log type;
        // keep that order when adding a log.
        InitLog(ULogType.死亡日志);
        if (code == -100) {
            GMGSDK.SendStartGameLog();
        }
        else {
            GMGSDK.SendGameOverLog(code > 0, revieveCount, distance, score, gameTimeSeconds, coinCollection);

        }
        SendLog(ULogType.死亡日志);
    }

    /// <summary>
    /// 发送消费日志
    /// </summary>
    /// <param name="costCoinOrDiamondCount">消费数量</param>
    /// <param name="costItemId">消费的道具ID</param>
    /// <param name="data">额外信息</param>
    internal void sendConsumeLog(int costCoinOrDiamondCount, int costItemId, ULogData data) {

        if (!UAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        // Incomplete data is still sent after the error is printed. Only a null is replaced, by a
        // ULogData with -1 reason and ids whose page id falls back to the current top page.
        if (ULogData.IsNullOrEmpty(data)) {
            string str = UInnerDataManager.GetItemName(costItemId);
            Debug.LogError("调用消费 " + costCoinOrDiamondCount + "个" + str + " 的日志数据不规范，请检查输出LOG");
            if (data == null) {
                data = ULogData.Get((UPayReason)(-1), -1, -1);
            }
        }
        InitLog(ULogType.消费日志);
        // A data.type of 1 becomes the SDK's boolean flag; any other type, including the -1
        // fallback, sends false.
        GMGSDK.SendConsumeLog(data.type == 1, costCoinOrDiamondCount, costItemId, data.forItemId, data.pageName);
        SendLog(ULogType.消费日志);
    }

    /// <summary>
    /// 发送计费日志
    /// </summary>
    /// <param name="chargeId">计费点ID</param>
    /// <param name="data">额外信息</param>
    internal void sendPaymentLog(int chargeId, ULogData data) {

        if (!UAldenia.Instance.IsHaveInternet)
        {
            return;
        }

        // Missing data is handled as in sendConsumeLog: report it, replace only a null, then
        // continue.
        if (ULogData.IsNullOrEmpty(data)) {
            Debug.LogError("调用计费点" + chargeId + " 的日志数据不规范，请检查输出LOG");
            if (data == null) {
                data = ULogData.Get((UPayReason)(-1), -1, -1);
            }
        }
        // Exceptions from the charge lookup or the log calls are printed and swallowed, so the
        // payment result handler that reaches this through OnPayResult is not interrupted.
        try {
            var charge = UPaymentConfigManager.GetCharge(chargeId);
            float money = charge == null ? 0 : charge.money;
            InitLog(ULogType.计费日志);
            SendLog(ULogType.计费日志);
        }
        catch (Exception e) {
            Debug.Log("sendPaymentLog Exception ====" + e.StackTrace);
        }
    }

    /// <summary>
    /// Unlike the other senders, this one does not check for a network connection first.
    /// </summary>
    internal void SendPageLog(bool isPage, string from, string to, string mark) {
        UnityEngine.Debug.Log("发送界面跳转日志 ： " + from + "__" + to + "__" + mark);
        InitLog(ULogType.页面跳转日志);
        GMGSDK.SendPageLog(isPage, from, to, mark);
        SendLog(ULogType.页面跳转日志);
    }

    /// <summary>
    /// Formats data as "type_forItemId": type 1 with item 5 gives "1_5", and null gives "-1_-1".
    /// </summary>
    string GetData(ULogData data) {
        if (data == null)
            return "-1_-1";
        string str = data.type + "_" + data.forItemId;
        return str;
    }
    public void send307ConsumeLog(UPayReason costType, int costForItem, int costCount,
    int costItemId, int countAfterCost, int levelAfterCost, int pageId) {
        InitLog(ULogType.消费日志);
        // The SDK flag is true only when costType is 购买物品; pageId is passed straight through
        // instead of being taken from ULogData.
        string data = costType == UPayReason.购买物品 ? ("1_" + costForItem) : ("0_" + costForItem);
        GMGSDK.SendConsumeLog(costType == UPayReason.购买物品, costCount, costItemId, costForItem, pageId);
        SendLog(ULogType.消费日志);
    }

    public void send307PlayLog(int result, int costItemId, int itemCostCount,
    int modeName, int diamondNumRemain, string roleIds, int playerLevel, int gameTimeSeconds) {
        InitLog(ULogType.死亡日志);
        SendLog(ULogType.死亡日志);
    }

    public void send307ProductLog(int type, string items, string param1, string param2) {
        InitLog(ULogType.产出日志);
        SendLog(ULogType.产出日志);
    }

    /// <summary>
    /// Registered on UPayment.OnPayEvent; only successful payments are logged, together with the
    /// log data the payment was started with.
    /// </summary>
    void OnPayResult(bool result, int charId, float money, ULogData data) {
        if (result) {
            sendPaymentLog(charId, data);
        }
    }
    void OnItemCountChangeEvt(int itemId, int changeNum, ULogData data) {
        // Only items 1 and 2 are tracked, and only decreases: a change of -50 is logged as a
        // consumption of 50.
        if (itemId == 2 || itemId == 1) {
            if (changeNum < 0) {
                sendConsumeLog(-changeNum, itemId, data);
            }
        }
    }
}
/// <summary>
/// Singleton stack of open page ids; its top is the page that ULogData.Get and UPayment report when
/// no page is given.
/// </summary>
class ULogPageManager
{
    private ULogPageManager() {

    }
    /// <summary>
    /// Stays -1 until a page is added; once the last page is removed it becomes 0 instead.
    /// </summary>
    int _curTopPage = -1;

    int curTopPage
    {
        get
        {
            return _curTopPage;
        }
        set
        {
            _curTopPage = value;
            if (Application.platform == RuntimePlatform.Android)
            {
            }
        }
    }

    void SetMapId() {

    }

    internal static ULogPageManager Instance
    {
        get
        { return _instance; }
    }
    private static ULogPageManager _instance = new ULogPageManager();
    private List<int> pages = new List<int>();

    internal static bool isNewSDK = false;

    internal int TopPageId
    {
        get
        {
            return curTopPage;
        }
    }
    internal void Add(int pageId) {
        // Add and Remove lock the list, so the list and the top id always change together.
        lock (pages)
        {
            pages.Add(pageId);
            curTopPage = pageId;
        }

    }

    internal void Remove(int pageId) {
        lock (pages)
        {
            // List.Remove drops only the first matching id: with pages [3, 5, 3], Remove(3) leaves
            // [5, 3] and the top stays 3. Removing an id that is not in the list still recomputes
            // the top.
            pages.Remove(pageId);
            if (pages.Count > 0)
            {
                curTopPage = pages[pages.Count - 1];
            }
            else
            {
                curTopPage = 0;
            }
        }

    }

    public void Flush() {

    }

    void SendPageShownLog() {

    }

    public void OnApplicationPause(bool pause) {
        if (pause) {
            Flush();
        }
    }
}
/// <summary>
/// Extra context attached to consume and payment logs; instances are created through Get, since the
/// constructor is private.
/// </summary>
public class ULogData
{
    internal int pageName;
    public int type;
    public int forItemId;
    public int itemCountOrLevel;

    private ULogData() {

    }

    public static ULogData Get(UPayReason type, int forItemId, int count, int pageName = -1) {
        // A pageName above 0 is used as given; otherwise the top page is captured at the moment
        // Get is called, not when the log is sent.
        return new ULogData() { type = (int)type, forItemId = forItemId, itemCountOrLevel = count, pageName = pageName > 0 ? pageName : ULogPageManager.Instance.TopPageId };
    }

    public static bool IsNullOrEmpty(ULogData data) {
        if (data == null) {
            Debug.Log("日志数据为空");
            return true;
        }
        // Both checks run, so each missing field gets its own message. itemCountOrLevel and
        // pageName are not checked; for example, type 0 with forItemId 7 returns true after one
        // message.
        bool result = false;
        if (!(data.type > 0)) {
            Debug.Log("没有设置类型");
            result = true;
        }
        if (!(data.forItemId > 0)) {
            Debug.Log("没有设置消费/计费是为了什么物品");
            result = true;
        }
        return result;
    }
}
public class ULogPage : MonoBehaviour
{
    public string CN_Name = "";
    public int pageId = 0;
    public void OnEnable() {
        // Non-positive ids are reported and never pushed, which is why OnDisable can skip them
        // without unbalancing the stack.
        if (!(pageId > 0)) {
            Debug.LogError(base.name + " 的界面ID设置为非正数，请检查预制体脚本设置");
            return;
        }
        if (ULogPageManager.Instance != null) {
            ULogPageManager.Instance.Add(pageId);
        }
    }
    public void OnDisable() {
        if (!(pageId > 0)) {
            return;
        }
        if (ULogPageManager.Instance == null) {
            return;
        }
        ULogPageManager.Instance.Remove(pageId);
    }
}
