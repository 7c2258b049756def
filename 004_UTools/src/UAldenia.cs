/*
 * Connects the game to a platform SDK (GMGSDK) and to a test server, as a MonoBehaviour reached
 * through a lazily found static instance. initSDK must run first: initAPI subscribes the
 * control-data handler and starts GMGSDK, then the control data is requested, and its parameters
 * fill USDKUtils.UServerData, which later feature checks read. Most features store a caller's
 * callback in a field, start a request, and deliver the reply from a separate handler, so a second
 * request before the reply replaces the first callback. In the editor, requests go through
 * UServerTest, coroutines or fixed values; on device they go to GMGSDK.user. Reward strings from
 * CD keys, mail and discount purchases all pass through giveUserReward or ParseReward into
 * UInnerDataManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UTools;
using MiniJSON;

/// <summary>
/// Several handlers are reached only by method name, through SendMessage in TestOnPC, so renaming
/// OnGotRankInfo or OnGameArchiveResult breaks those replies without a compile error.
/// </summary>
public class UAldenia : MonoBehaviour
{

	/// <summary>
	/// 你在游戏后台设定的APPID
	/// </summary>
	public int appId { get { return USDKLinker.Instance.appId; } }
	/// <summary>
	///	如果应用是横版，则为true
	/// </summary>
	internal bool isLandscape { get { return Screen.width > Screen.height; } }
	/// <summary>
	/// 可以通过此参数，动态的修改后台服务器下发的参数（仅仅用在测试时） 修改的参数名
	/// </summary>
	internal string testParamKey { get { return USDKLinker.Instance.testParamKey; } }
	/// <summary>
	/// 可以通过此参数，动态的修改后台服务器下发的参数（仅仅用在测试时） 修改的参数值
	/// </summary>
	internal string testParamValue { get { return USDKLinker.Instance.testParamValue; } }

	/// <summary>
	/// 是否联网，用在PC上
	/// </summary>
	internal bool testInternetPC  { get { return USDKLinker.Instance.testInternetPC; } }

	/// <summary>
	/// 若你公司会为不同市场的游戏包分配不同的渠道号,则需要在此赋值。
	/// 这样，你发送的消息,将返回对应的渠道号。
	/// </summary>
	internal string chanelId  { get { return USDKLinker.Instance.chanelId; } set { USDKLinker.Instance.chanelId = value; } }

    /// <summary>
    /// Stays null until initSDK creates and initializes it.
    /// </summary>
    internal ULogManager logSender;

    /// <summary>
    /// Raised by giveUserReward with the whole server response, and by ParseReward(string) with the
    /// comma-separated reward list, so listeners get two different formats.
    /// </summary>
    static internal System.Action<string> OnGotServerRewardData;

    private void SetParamJson()
    {
        int maxScore = URank.highestScore;
        int todayPay = (int)UPayment.Instance.TodayPay;
        int totalPay = (int)UPayment.Instance.TotalPay;
        int level = GetGameLevel(true);
        string pkg = UInnerDataManager.PakcageData;
    }

    /// <summary>
    /// Builds a JSON object of player progress and spending. For example, a highest score of 120
    /// and linkType "normal" give a result with "score":120 and "linkType":"normal", together with
    /// the other keys set below.
    /// </summary>
    private string getParamJson(string linkType = "normal")
    {
        string result = "";
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["distance"] = URank.highestDistance;
        dic["score"] = URank.highestScore;
        dic["dropCount"] = UInnerDataManager.PakcageData;
        dic["dayCharge"] = UPayment.Instance.TodayPay;
        dic["totalPrice"] = UPayment.Instance.TotalPay;
        dic["level"] = GetGameLevel(true);
        dic["linkType"] = linkType;
        result = MiniJSON.Json.Serialize(dic);
        Debug.Log("getParamJson:" + result);
        return result;
    }
    /// <summary>
    /// The basic POST form that TestOnPC sends with every editor request; extra fields are appended
    /// after these.
    /// </summary>
    private WWWForm GetBasicForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", appId);
        form.AddField("channel_id", getChannelID());
        // The package data field is added only when a UDataSupport instance exists.
        if (UDataSupport.Instance != null)
        {
            form.AddField("data", UInnerDataManager.PakcageData);
        }
		// The cast to int drops any fraction of today's payment, so 12.9 is sent as 12.
		form.AddField("payLimit", (int)UPayment.Instance.TodayPay);
        form.AddField("uid", "100000000");
        return form;
    }

    /// <summary>
    /// 网络是否畅通
    /// </summary>
    internal bool IsHaveInternet
    {
        get
        {
            // In the editor, real reachability is replaced by the testInternetPC flag on
            // USDKLinker, so offline paths can be tried on a connected PC.
            if (Application.isEditor)
            {
                return testInternetPC;
            }

            // Reachability only reports whether a network route exists, not whether the server
            // answers.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    internal void initSDK()
    {
        // The order matters: initAPI subscribes onGotPackageListData and starts GMGSDK before
        // getPackageListData asks for control data, and URank and the log manager are set up
        // before any server response can use them.
        Debug.LogError("UAldenia.initSDK isGPGame:" + USDKLinker.Instance.isGPGame);
        // Only the editor sets startTime here; on device it is set only when the control data
        // carries "datetimes".
        if (Application.isEditor) startTime = DateTime.Now;
        initAPI();
        URank.Initialize();
        logSender = new ULogManager();
        logSender.Initialize();
        getPackageListData();
		// Any exception thrown while the channel id is looked up or the collector object is
		// created is swallowed, so initialization still finishes.
		try{
			// The log collector object is created in the editor, or on device when the channel id
			// equals this fixed value; DontDestroyOnLoad keeps it alive across scene loads.
			if (Application.isEditor || getChannelID() == "9999999") {
				GameObject g = new GameObject ("LogCollection");
                g.AddComponent<UUILogCollect>();
				UnityEngine.Object.DontDestroyOnLoad (g);
			}
		}catch{
		}
    }
    /// <summary>
    /// Static, so the language pack is shared by every UAldenia and survives scene reloads;
    /// setLanguageInf replaces it as a whole.
    /// </summary>
    static internal ULanguageInf mLanguageInf = new ULanguageInf();
    /// <summary>
    /// Set true only after OnInit listeners have run, so those listeners still see false.
    /// </summary>
    static internal bool isAlreadyInited = false;


    #region SDKAttribute&Operation属性
    /// <summary>
    /// 单例类
    /// </summary>
    private static UAldenia _instance;
    /// <summary>
    /// The instance is looked up in the scene lazily and cached. It stays null while no UAldenia
    /// is loaded.
    /// </summary>
    public static UAldenia Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // scene is searched again after the cached instance is destroyed.
            if (_instance == null)
            {
                _instance = UAldenia.FindObjectOfType<UAldenia>();
            }
            return _instance;
        }
        set
        {
            // Lets another component set the instance explicitly and skip the scene search.
            _instance = value;
        }
    }

    /// <summary>
    /// The backing delegate behind the event below; SDKDialogShow invokes it.
    /// </summary>
    static private System.Action<bool> _onSDKDialogShowEvent;
    static internal event System.Action<bool> OnSDKDialogShowEvent
    {
        add { _onSDKDialogShowEvent += value; }
        remove { _onSDKDialogShowEvent -= value; }
    }
    void SDKDialogShow(string s)
    {
        Debug.Log("SDKDialogShow >> " + s);
        if (null == _onSDKDialogShowEvent) return;

        // Only the exact string "1" means the dialog is shown; any other value, including an empty
        // string, is passed as false.
        _onSDKDialogShowEvent(s == "1");
    }

    /// <summary>
    /// 获取语言包
    /// </summary>
    internal ULanguageInf getLangugae()
    {
        return mLanguageInf;
    }

    /// <summary>
    /// 设置UI界面上的提示语言
    /// </summary>
    internal void setLanguageInf(ULanguageInf inf)
    {
        mLanguageInf = inf;
    }

    /// <summary>
    /// Editor request helper run as a coroutine. The reply text is delivered by SendMessage to the
    /// method whose name is in callback, on this GameObject.
    /// </summary>
    IEnumerator TestOnPC(string url, string callback, Dictionary<string, string> extParam = null)
    {
        if (Application.isEditor)
        {
            // With the editor's simulated offline state, the callback method gets an empty string
            // right away and no request is made.
            if (!IsHaveInternet)
            {
                SendMessage(callback, "");
                yield break;
            }
        }

        WWWForm form = GetBasicForm();
        // Each extra parameter is added as a form field after the basic fields.
        if (extParam != null)
        {
            IEnumerator<string> item = extParam.Keys.GetEnumerator();
            while (item.MoveNext())
            {
                form.AddField(item.Current, extParam[item.Current]);
            }
        }
        WWW www = new WWW(url, form);

        // Suspends the coroutine until the WWW request completes, then hands its text to the named
        // callback.
        yield return www;
        SendMessage(callback, www.text);
    }

    internal GameObject GetSDKJavaClass()
    {
        return null;
    }


    #endregion


    #region 初始化
    /// <summary>
    /// 游戏启动时间
    /// </summary>
    internal DateTime startTime;

    void initAPI()
    {
        USDKUtils.LogOnTestChannel("sdk initAPI enter");
        // On device the channel id is cleared, so the first getChannelID call fetches it from
        // GMGSDK.user instead of using the value stored on USDKLinker.
        if (!Application.isEditor)
        {
            chanelId = "";
        }
        // Subscribed before GMGSDK.Init, so control data delivered during or after Init reaches
        // onGotPackageListData.
        GMGSDK.OnGotPackageListDataEvent += onGotPackageListData;
        GMGSDK.Init(new GMGSDKCallbackImpl());
        // OnInit listeners run here, before isAlreadyInited becomes true and before USDKManager is
        // initialized.
        if (null != OnInit) OnInit();
        isAlreadyInited = true;
        USDKManager.Instance.Initialize();
        // Sets the default that currency confirmation is needed; onGotPackageListData can override
        // it from the server parameters.
        USDKUtils.UServerData.isNeedCurrencyConfirm = true;
    }

    /// <summary>
    /// 用initAPI()时，会自动回调该接口
    /// </summary>
    static internal System.Action OnInit;

    /// <summary>
    /// 获取到“控制信息”后被调用
    /// </summary>
    static internal System.Action OnGotPackageListData;

    #endregion

    #region 控制信息接口，什么情况下需要

    void getPackageListData()
    {
        getPackageListData(null);
    }


    private System.Action<string> mOnGotPackageListDataCallback = null;
    /// <summary>
    /// 获取控制信息，获取到后回调callback。
    /// </summary>
    public void getPackageListData(System.Action<string> callback)
    {
        // In the editor the list is fetched from the test server, if one exists, and the reply
        // goes straight to onGotPackageListData.
        if (Application.isEditor)
        {
            if (UServerTest.Instance != null)
            {
                Dictionary<string, string> extParam = new Dictionary<string, string>();
                UServerTest.Instance.getFromServer_("bigbear/getPacksList", extParam, onGotPackageListData);
            }
        }
        else
        {
            // On device only the callback is stored; the data arrives through the GMGSDK event
            // subscribed in initAPI.
            mOnGotPackageListDataCallback = callback;
        }
    }

    /// <summary>
    /// Handles the control data. Only a reply whose numeric "status" is greater than zero is used,
    /// for example {"status":1,"param":{"showConfigDialog":"0"}}, which stores the raw text and
    /// switches currency confirmation off. The finally block always notifies OnGotPackageListData
    /// and the stored callback, even after an exception.
    /// </summary>
    void onGotPackageListData(string data)
    {
        try
        {
            // On empty data, the callback is invoked here and the return still passes through the
            // finally block below.
            if (string.IsNullOrEmpty(data))
            {
                USDKUtils.LogOnTestChannel("服务器下发数据为空，检查appId或者网络是否正确");
                if (mOnGotPackageListDataCallback != null) mOnGotPackageListDataCallback(data);
                return;
            }
            USDKUtils.LogOnTestChannel("onGotPackageListData:" + data);
			// If the reply is not a JSON object, it becomes an empty dictionary, so status stays
			// -1 and nothing is stored.
			Dictionary<string,object> dic = (MiniJSON.Json.Deserialize(data) as Dictionary<string,object>);
			if (dic==null)
			{
				dic = new Dictionary<string,object>();
			}
			int status = -1;
			if (dic.ContainsKey("status"))
			{
				// int.Parse throws on a non-integer status such as "ok"; the catch below logs it
				// and the finally block still runs.
				status = int.Parse(dic["status"].ToString());
			}
			if (status>0) {
				USDKUtils.UServerData.serverControlData = data;
				if (dic.ContainsKey("param"))
				{
					Dictionary<string,object> paramDic = dic["param"] as Dictionary<string,object>;
                    // The server parameters are copied into serverDynamicData before the editor
                    // test override below, so the injected test value affects only the checks in
                    // this method.
                    ParseParam(paramDic);
					if (Application.isEditor)
					{
						if (!string.IsNullOrEmpty(testParamKey))
						{
							paramDic[testParamKey] = testParamValue;
                        }
					}
					// "showConfigDialog" takes precedence: "isShowCostConfirm" is read only when
					// it is missing. A value greater than zero turns confirmation on, while 0 or
					// any negative value turns it off.
					if (paramDic.ContainsKey("showConfigDialog"))
					{
						int tmpInt = int.Parse(paramDic["showConfigDialog"].ToString());
						if (tmpInt>0)
						{
                            USDKUtils.UServerData.isNeedCurrencyConfirm = true;
						}
						else
						{
                            USDKUtils.UServerData.isNeedCurrencyConfirm = false;
						}
                    }
                    else if (paramDic.ContainsKey("isShowCostConfirm"))
                    {
                        int tmpInt = int.Parse(paramDic["isShowCostConfirm"].ToString());
                        if (tmpInt > 0)
                        {
                            USDKUtils.UServerData.isNeedCurrencyConfirm = true;
                        }
                        else
                        {
                            USDKUtils.UServerData.isNeedCurrencyConfirm = false;
                        }
                    }
					if (paramDic.ContainsKey("appLog"))
					{
                        string cacheValue = paramDic["appLog"].ToString();
						int tmpInt = -1;
                        // TryParse writes 0 on failure, so a non-numeric "appLog" is saved as 0,
                        // not as the initial -1.
                        int.TryParse(cacheValue, out tmpInt);
						UPlayerUtils.Save("appLog", tmpInt);
					}
                    if (paramDic.ContainsKey("channelIcon"))
                    {
                        int tmpInt = 0;
                        // Confirmation of the channel icon changes only if the value parses;
                        // otherwise the earlier setting stays.
                        if(int.TryParse(paramDic["channelIcon"].ToString(), out tmpInt))
                        {
                            USDKUtils.UServerData.isOpenChannelIcon = tmpInt > 0;
                        }
                    }
                    if (paramDic.ContainsKey("datetimes"))
                    {
                        // TryParse always writes its out argument, so an unparsable "datetimes"
                        // sets startTime to DateTime.MinValue.
                        DateTime.TryParse(paramDic["datetimes"].ToString(), out startTime);
                    }
                }
			}
        }
        catch (Exception e)
        {
            Debug.Log("onGotPackageListData---" + e.Message);
        }
        finally
        {
            if (null != OnGotPackageListData) OnGotPackageListData();
            if (mOnGotPackageListDataCallback != null) mOnGotPackageListDataCallback(data);
			if (UUILogCollect.Instance != null) {
                // The log collector sends logs to the server unless the server parameter
                // "logCollect" says otherwise; the default is true.
                UUILogCollect.Instance.NeedSendToServer = USDKUtils.UServerData.GetServerParamB("logCollect", true);
            }
        }
    }


    /// <summary>
    /// Copies every entry with a non-empty key into serverDynamicData as text, so a number 3 is
    /// stored as "3". A null value makes ToString throw, which the caller's catch logs.
    /// </summary>
    void ParseParam(Dictionary<string, object> json)
    {
        IEnumerator keys = json.Keys.GetEnumerator();
        while (keys.MoveNext())
        {
            string key = keys.Current.ToString();
            if (!string.IsNullOrEmpty(key))
            {
                string value = json[key].ToString();
                USDKUtils.UServerData.serverDynamicData.Add(key, value);
                USDKUtils.LogOnTestChannel(key + "==>" + value);
            }
        }
    }
    #endregion


    //==渠道ID
    internal string getChannelID()
    {
        // The first non-empty channel id is cached in chanelId and written back to USDKLinker; an
        // empty answer from GMGSDK means the next call asks again.
        if (!string.IsNullOrEmpty(chanelId))
        {
            return chanelId;
        }
        chanelId = GMGSDK.user.getChannelId();
        return chanelId;
    }
    //==人工客服.
    internal void OpenKefu()
    {
        if (Application.isEditor)
        {
            Application.OpenURL("http://game-portal.example:8100/bear/index.php?m=Top&a=kefu");
        }
    }

    #region 用户ID
    internal string UID
    {
        get
        {
            // The editor uses the test UID configured on USDKLinker instead of asking GMGSDK.
            if (Application.isEditor)
            {
                return USDKLinker.Instance.testUIDPC;
            }
            return GMGSDK.user.getUid();
        }
    }
    internal string NickName
    {
        get
        {
            if (Application.isEditor)
            {
                // In the editor, the nickname saved by IsNameOK is read, with "PC_" plus the
                // device name as the default.
                return UPlayerUtils.GetString("nickname", "PC_" + SystemInfo.deviceName);
            }
            else
            {
                string NickName = "wan";
                NickName = GMGSDK.user.getNickName();
                return NickName;
            }
        }
    }

    /// <summary>
    /// Holds the callback of the latest nickname update; IsNameOK delivers every reply to whichever
    /// callback is stored at that moment.
    /// </summary>
    private Action<bool, string> mUpdateNicknameCallback;

    /// <summary>
    /// 更新昵称或者手机号
    /// </summary>
    /// <param name="nickName">如果为空，则不更新该项</param>
    /// <param name="phoneNum">如果为空，则不更新该项</param>
    internal void UpdateNickName(string nickName,string phoneNum,Action<bool,string> callback)
    {
        // When offline, the tip is shown and the callback is called at once with false, and the
        // stored callback is left unchanged.
        if (!IsHaveInternet)
        {
            ShowAlertTip(getLangugae().getNetErrorTip());
            if(callback!=null)
            {
                callback(false, "网络无连接");
            }
        }
        else
        {
            mUpdateNicknameCallback = callback;
            if (Application.isEditor)
            {
                if (UServerTest.Instance != null)
                {
                    Dictionary<string, string> extParam = new Dictionary<string, string>();
                    extParam["nickname"] = nickName;
                    extParam["phone"] = phoneNum;
                    UServerTest.Instance.getFromServer_("user/updateUser", extParam, IsNameOK);
                }
                else
                {
                    if (mUpdateNicknameCallback != null)
                    {
                        mUpdateNicknameCallback(true, "");
                    }
                }
            }
            else
            {
                // When GMGSDK.user is null, IsNameOK receives an empty reply and reports failure.
                if (GMGSDK.user == null)
                {
                    IsNameOK("");
                }
                else
                    GMGSDK.user.updateUserInfo(nickName, phoneNum, (r, data) =>
                    {
                        IsNameOK(data);
                    });
            }
        }
    }
    /// <summary>
    /// Turns the server reply into the stored callback's result. Status "1" is success and records
    /// that the nickname was changed; status "0" shows the sensitive-word tip. Any other status, a
    /// reply that is not JSON, or a parse exception all report false together with the raw reply.
    /// </summary>
    void IsNameOK(string res)
    {
        USDKUtils.LogOnTestChannel("修改昵称服务器返回:" + res);
        if (string.IsNullOrEmpty(res))
        {
            if (mUpdateNicknameCallback != null)
            {
                mUpdateNicknameCallback(false, res);
            }
        }
        else
        {
            bool tmpIsOK = false;
            try
            {
                Dictionary<string, object> res_dic = (MiniJSON.Json.Deserialize(res) as Dictionary<string, object>);
                if (res_dic != null)
                {
                    if (res_dic.ContainsKey("status"))
                    {
                        // Appending an empty string turns the status into text, so both the JSON
                        // number 1 and the string "1" match.
                        if (res_dic["status"] + "" == "0")
                        {
                            ShowAlertTip(getLangugae().getSensitivewordTip());
                        }
                        else if (res_dic["status"] + "" == "1")
                        {
                            tmpIsOK = true;
                            // This flag is what IsNicknameMofifed reads; it is set on any
                            // successful update.
                            UPlayerUtils.Save("is_user_nickname_has_modify___-1111", 1);
                            // Only the editor saves the returned nickname locally, because the
                            // NickName property reads it from there in the editor.
                            if (Application.isEditor)
                            {
                                if (res_dic.ContainsKey("nickname"))
                                {
                                    UPlayerUtils.Save("nickname", res_dic["nickname"].ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (mUpdateNicknameCallback != null)
            {
                mUpdateNicknameCallback(tmpIsOK, res);
            }
        }
    }

    internal bool IsNicknameMofifed
    {
        get
        {
            // True once a successful nickname update has saved the flag as 1; the default is 0.
            return UPlayerUtils.GetInt("is_user_nickname_has_modify___-1111", 0) == 1;
        }
    }

    #endregion

    #region 使用激活码

    /// <summary>
    /// Callback of the latest CD key request; OnGotCDKeyData reports to it.
    /// </summary>
    private Action<bool, string> mGotCDKeyResult;
    internal void GetCDKeyData(string cdKey, Action<bool, string> callback)
    {
        if (!IsHaveInternet)
        {
            ShowAlertTip(getLangugae().getNetErrorTip());
            if (callback != null)
            {
                callback(false, "网络异常");
            }
        }
        else
        {
            mGotCDKeyResult = callback;

            // The editor has no CD key service, so it always takes the empty-reply path: the
            // invalid tip is shown and the result is false.
            if (Application.isEditor)
            {
                OnGotCDKeyData("");
            }
            else
                GMGSDK.user.getCDKey(cdKey, (string data, List<GRewardItem> rewards) =>
                {
                    // Only the raw reply text is used; the reward list passed by the SDK is
                    // ignored, because rewards are parsed from the text.
                    OnGotCDKeyData(data);
                });
        }
    }

    /// <summary>
    /// Rewards are applied through giveUserReward before the status is checked, and the callback
    /// then gets true only when the status is "1". For example, {"status":1,"data":["1_5_10"]} adds
    /// 10 of item 5 and reports true.
    /// </summary>
    void OnGotCDKeyData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            ShowAlertTip(getLangugae().getInvalidTip());
            if (mGotCDKeyResult != null)
            {
                mGotCDKeyResult(false, data);
            }
        }
        else
        {
            USDKUtils.LogOnTestChannel("onGotCDKeyData:" + data);
            giveUserReward(data);
            Dictionary<string, object> json = (MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
            if (json != null && json.ContainsKey("status") && (json["status"] + "") == "1")
            {
                if (mGotCDKeyResult != null)
                {
                    mGotCDKeyResult(true, data);
                }
            }
            else
            {
                if (mGotCDKeyResult != null)
                {
                    mGotCDKeyResult(false, data);
                }
            }
        }
    }

    #endregion


    #region 广告接口，需要在游戏中的固定位置调用


    internal void GetAdPage()
    {
        SetParamJson();
    }
    #endregion


    #region 玩家数据
    internal void OpenWebPage(string data = "", string linkType = "normal")
    {
        if (!IsHaveInternet)
        {
            ShowAlertTip(getLangugae().getNetErrorTip());
            return;
        }
        if (Application.isEditor)
        {
            string url = "http://game-portal.example:8100/bear/index.php?m=Top";
            url += "&appid=" + appId;
            url += "&uid=" + "100000000";
            url += "&channel_id=" + getChannelID();
            Application.OpenURL(url);
        }
        else
        {
            SetParamJson();
        }
    }

    void ShowWebPage(string data, string id)
    {
        CallMethod("setPlayerData", data);
        CallMethod("showWebPage", id);
    }

    internal void OpenOnlineChatRoom(int vipLevel)
    {
        if (Application.isEditor)
        {
            Application.OpenURL("http://chatroom.example/?nickname=" + NickName + "&vip=" + vipLevel + "&sex=1");
        }
    }
    #endregion


    #region 邮件接口
    /// <summary>
    /// Only one listener is kept, and a new one replaces the old. It is called right away with the
    /// current unread count.
    /// </summary>
    internal void SetMailCountListener(Action<int> listener)
    {
        mMailCountEvent = listener;

        GetNeverReadMailNum();
    }
    Action<int> mMailCountEvent;

    /// <summary>
    /// 用户点击邮件图标，调用该接口，弹出邮件浏览界面。
    /// </summary>
    internal void ShowMailDialog(string linkType = "normal")
    {
        SetParamJson();
        GMGSDK.user.showMailDialog();
    }
    private System.Action<string> OnGetMailResultCallback = null;
    int GetUnReadMailNum()
    {
        // Read synchronously from GMGSDK.user, so the count is as fresh as the SDK's own state.
        return GMGSDK.user.getNeverReadMailNum();
    }

    internal void GetNeverReadMailNum()
    {
        int count = GetUnReadMailNum();

        if (mMailCountEvent != null)
        {
            mMailCountEvent(count);
        }
    }

    void addUserItem(string data)
    {
        // Reaches the same reward path as giveUserReward and AddItem.
        giveUserReward(data);
    }

    internal void getMailList(System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getMailList 该接口需要在手机上可用！");
        }
        else
        {
            OnGetMailResultCallback = callback;
            DortanorLog.Print("GPSDK没有getMailList方法");
        }
    }

    private void OnGetMailResult(string data)
    {
        if (OnGetMailResultCallback != null) OnGetMailResultCallback(data);
    }
    private System.Action<string> mDelMailCallback = null;

    internal void delMail(List<string> ids, Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("delMail 该接口需要在手机上可用！");
        }
        else
        {
            mDelMailCallback = callback;
            string srt = "";
            // With an empty id list, the method returns after the callback has been stored.
            if (ids.Count == 0)
            {
                return;
            }
            // Joins the ids with "|", with no trailing separator: ["a","b","c"] gives "a|b|c".
            for (int i = 0; i < ids.Count; i++)
            {
                if (i == ids.Count - 1)
                {
                    srt = srt + ids[i];
                }
                else
                {
                    srt = srt + ids[i] + "|";
                }
            }
            DortanorLog.Print("GPSDK没有delMail方法");
        }
    }

    private void OnDelMailResultCallback(string data)
    {
        if (mDelMailCallback != null) mDelMailCallback(data);
    }

    #endregion


    #region 从服务器获取消费购买记录(该功能服务器未搭建完成)

    internal void GetTotelPriceFromServer(DateTime start, DateTime end, Action<string> _getTotalPriceCallback)
    {
        // The editor answers at once with the fixed total "10".
        if (Application.isEditor)
        {
            if (_getTotalPriceCallback != null)
            {
                _getTotalPriceCallback("10");
            }
        }
        else
        {
            string s_y = start.Year + "";
            // Month and day are zero-padded to two digits, while the year is not padded, so month
            // 3 and day 5 become "03" and "05".
            string s_m = start.Month.ToString("D2");
            string s_d = start.Day.ToString("D2");

            string start_time = s_y + s_m + s_d;

            string e_y = end.Year + "";
            string e_m = end.Month.ToString("D2");
            string e_d = end.Day.ToString("D2");

            string end_time = e_y + e_m + e_d;
        }
    }

    Action<string> mOnGotTotelPriceFromServerCB;

    /// <summary>
    /// Extracts data.sum_pay from the reply. An empty reply, or a missing "data" or "sum_pay" key,
    /// gives an empty string, and a parse exception gives "0".
    /// </summary>
    void OnGotTotelPriceFromServer(string data)
    {
        string _result = "";
        if (!string.IsNullOrEmpty(data))
        {
            try
            {
                Dictionary<string, object> json = (MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
                if (json != null)
                {
                    if (json.ContainsKey("data"))
                    {
                        Dictionary<string, object> result = json["data"] as Dictionary<string, object>;
                        if (result != null)
                        {
                            if (result.ContainsKey("sum_pay"))
                            {
                                // Only a JSON string passes the as-string cast; a numeric sum_pay
                                // gives null.
                                _result = result["sum_pay"] as string;
                            }
                        }
                    }
                }
            }
            catch
            {
                _result = "0";
            }
        }

        if (mOnGotTotelPriceFromServerCB != null)
        {
            mOnGotTotelPriceFromServerCB(_result);
        }
    }

    #endregion

    void AddItem(string data)
    {
        giveUserReward(data);
    }

    /// <summary>
    /// Removes items given as "type_count". For example, "5_3" takes 3 of item 5 away, and if
    /// UInnerDataManager accepts the change and the item has a name, the cost tip is shown. A type
    /// of zero or below is ignored, and malformed input is swallowed by the catch.
    /// </summary>
    void reduceUserItems(string value)
    {
        USDKUtils.LogOnTestChannel("reduceUserItems:" + value);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        try
        {
            string[] values = value.Split('_');
            int type = 0;
            int count = 0;
            type = int.Parse(values[0]);
            count = int.Parse(values[1]);
            if (type > 0)
            {
                if (UInnerDataManager.ChangeItemCount(type, -count))
                {
                    string message = UInnerDataManager.GetItemName(type);
                    if (!string.IsNullOrEmpty(message))
                    {
                        ShowAlertTip(getLangugae().getCostItemTip(type, message, count));
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Applies a reward reply shaped like {"status":1,"data":["1_5_10"]}. An empty reply or status
    /// "0" shows the invalid tip. A reply that is not JSON only logs, and a reply without a "data"
    /// list is left unused.
    /// </summary>
    internal void giveUserReward(string data)
    {
        USDKUtils.LogOnTestChannel("giveUserReward:" + data);
        if (string.IsNullOrEmpty(data))
        {
            ShowAlertTip(getLangugae().getInvalidTip());
        }
        else
        {
            Dictionary<string, object> json = (MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
            if (json == null)
            {
                Debug.LogError("Json解析为空? " + data);
                return;
            }
            // Appending an empty string turns the status into text, so both 0 and "0" match.
            if (json["status"] + "" == "0")
            {
                ShowAlertTip(getLangugae().getInvalidTip());
            }
            else if (json.ContainsKey("data"))
            {
                List<object> content = json["data"] as List<object>;
                if (content == null) return;
                ParseReward(content.ToArray());
                if (null != OnGotServerRewardData)
                {
                    // Raised only after the rewards have been applied, and it receives the whole
                    // reply text.
                    OnGotServerRewardData(data);
                }
            }
        }
    }

    /// <summary>
    /// Each entry has the form "kind_id_count". For example, "1_5_10" adds 10 of item 5, "2_5_1"
    /// raises item 5 by 1 level, and "3_0_12" opens level 12 if the highest level is below 12. Tips
    /// are collected line by line and shown in one alert after the loop.
    /// </summary>
    void ParseReward(object[] datas)
    {

        string message = "";

        int type, totle;
        type = -1;
        totle = -1;
        int counts = -1;
        for (int i = 0; i < datas.Length; i++)
        {
			if (datas [i] == null) {
				continue;
			}
            string tmpStr = datas[i].ToString();
            if (string.IsNullOrEmpty(tmpStr))
            {
                continue;
            }
            string[] values = tmpStr.Split('_');
            // Entries with fewer than three parts are skipped; extra parts after the third are
            // ignored.
            if (values.Length < 3)
            {
                continue;
            }
            // Values are reset for each entry, and TryParse writes 0 on failure, so a non-numeric
            // kind becomes 0 and falls to the default case.
            type = -1;
            totle = -1;
            counts = -1;
            int.TryParse(values[0], out type);
            int.TryParse(values[1], out totle);
            int.TryParse(values[2], out counts);
            switch (type)
            {
                case 1://加东西
                    {
                        string tempName = UInnerDataManager.GetItemName(totle);
                        if (!string.IsNullOrEmpty(tempName))
                        {
                            message += getLangugae().getAddItemTip(totle, tempName, counts) + "\n";
                        }
                        UInnerDataManager.ChangeItemCount(totle, counts);
                    }
                    break;
                case 2://升级
                    {
                        string tempName = UInnerDataManager.GetItemName(totle);
                        if (!string.IsNullOrEmpty(tempName))
                        {
                            message += getLangugae().getUpgradeTip(totle, tempName, counts) + "\n";
                        }
                        UInnerDataManager.UpgradeItemLevel(totle, counts);
                    }
                    break;
                case 3://解锁关卡
                    {
                        // A level unlock never lowers progress: it applies only when the highest
                        // level reached is below the target.
                        int tempcount = GetGameLevel(true);
                        if (tempcount < counts)
                        {
                            UInnerDataManager.OpenLevel(counts);
                            message += getLangugae().getOpenLevelTip(counts) + "\n";
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        ShowAlertTip(message);
    }

    void CallMethod(string method)
    {
    }

    void CallMethod(string method, string param)
    {
    }

    void CallMethod(string method, int param)
    {
    }

    void CallMethod(string method, float param)
    {
    }

    internal bool ShowActivityPage(bool autoAlertTip = true)
    {
        bool result = true;

        SetParamJson();
        if (!result && autoAlertTip)
        {
            if (IsHaveInternet)
            {
                ShowAlertTip(getLangugae().getActivityNotOpenTip());
            }
            else
            {
                ShowAlertTip(getLangugae().getNetErrorTip());
            }
        }
        return result;
    }


    #region 观看视频还是购买应用内计费一体化（返利用）


    internal void ShowInitAdBuyPosition(int position)
    {
    }
    /// <summary>
    /// These fields carry one discount purchase from CallDiscount to OnDiscountPayResult, so only
    /// one discount purchase can be in progress at a time.
    /// </summary>
    System.Action<bool> mOnCallDiscountCallback;
    bool isCallDiscount = false;
    int reqCode;
    /// <summary>
    /// Set from the last payload that contains "data"; a payload without it keeps the earlier
    /// value.
    /// </summary>
    string rewardItem;
    void CallDiscount(string data, System.Action<bool> callback)
    {
        mOnCallDiscountCallback = callback;
        // This flag lets FeedBackPayResult report only results of purchases started here.
        isCallDiscount = true;
        discount(data);
    }
    void discount(string data)
    {
        DealDiscount(data, OnDiscountPayResult);
    }
    /// <summary>
    /// Reads a payload shaped like {"chargeId":3,"data":"1_5_10","reqCode":2} and starts purchase
    /// 3. A null or malformed payload is swallowed by the catch, no purchase starts, and the
    /// discount callback is not called.
    /// </summary>
    void DealDiscount(string data, System.Action<UPayResult, int, int> onPayResult)
    {
        try
        {
            Dictionary<string, object> json = (MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
            if (json.ContainsKey("chargeId"))
            {
                int chargeId = int.Parse(json["chargeId"].ToString());
                if (json.ContainsKey("data"))
                {
                    rewardItem = json["data"].ToString();
                }
                if (json.ContainsKey("reqCode"))
                {
                    reqCode = int.Parse(json["reqCode"].ToString());
                }
                UPayment.Instance.StartBuyCharge(chargeId, onPayResult, null, ULogData.Get(UPayReason.购买物品, -1, -1, -2));
            }
        }
        catch
        {
        }
    }
    void OnDiscountPayResult(UPayResult result, int param1, int param2)
    {
        // Rewards are granted only when the payment succeeds; the result is reported either way.
        if (result.code == UPayResultCode.计费成功)
        {
            if (!string.IsNullOrEmpty(rewardItem))
            {
                ParseReward(rewardItem);
            }
        }
        FeedBackPayResult(result.code == UPayResultCode.计费成功);
    }

    /// <summary>
    /// Reports to the discount callback only when CallDiscount started the purchase, then clears
    /// both the flag and the callback, so a later result cannot reach an old caller.
    /// </summary>
    void FeedBackPayResult(bool result)
    {
        //回调通知unity端打折支付结果
        if (isCallDiscount)
        {
            if (mOnCallDiscountCallback != null)
            {
                mOnCallDiscountCallback(result);
            }
        }
        isCallDiscount = false;
        mOnCallDiscountCallback = null;
    }

    /// <summary>
    /// Splits a comma-separated reward list, for example "1_5_10,2_5_1", applies it, and raises
    /// OnGotServerRewardData with that list text.
    /// </summary>
    void ParseReward(string data)
    {
        // 解析道具
        string[] datas = data.Split(',');
        ParseReward(datas);
        if (null != OnGotServerRewardData)
        {
            OnGotServerRewardData(data);
        }
    }

    #endregion

    void IsCanDoCharge(string data)
    {
    }

    /// <summary>
    /// Checks comma-separated rules of the form "type_id_count" in order, and the first rule that
    /// decides ends the check. Type 0 always gives true. Type 1 gives true when the count of item
    /// id is zero or less. Type 2 gives true when the level of item id is below count. Type 3
    /// returns whether purchase id has never succeeded. If no rule decides, the result is false. An
    /// empty string or any exception gives true.
    /// </summary>
    private bool CheckChargeValidate(string validateStr)
    {
        if (string.IsNullOrEmpty(validateStr))
        {
            return true;
        }
        string[] chargeValidateArray = validateStr.Split(new char[] { ',' });
        int len = chargeValidateArray.Length;
        int validateType = -1;
        int itemId = -1;
        int itemCount = -1;
        string chargeValidateStr;
        string[] validateConditions;
        try
        {
            for (int i = 0; i < len; i++)
            {
                chargeValidateStr = chargeValidateArray[i];
                validateConditions = chargeValidateStr.Split(new char[] { '_' });
                if (validateConditions.Length >= 3)
                {
                    // TryParse writes 0 on failure, so an entry like "x_1_1" is treated as type 0
                    // and returns true.
                    int.TryParse(validateConditions[0], out validateType);
                    int.TryParse(validateConditions[1], out itemId);
                    int.TryParse(validateConditions[2], out itemCount);

                    switch (validateType)
                    {
                        case 0:
                            return true;
                        // For "1_7_0" with two of item 7 in stock, this rule does not decide and
                        // the next entry is checked.
                        case 1:
                            {
                                if (!(UInnerDataManager.GetItemCount(itemId) > 0))
                                {
                                    return true;
                                }
                                break;
                            }
                        case 2:
                            {
                                if (UInnerDataManager.GetItemLevel(itemId) < itemCount)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 3:
                            {
                                return UPayment.Instance.GetPaySuccessTimes(itemId) <= 0;
                            }
                    }
                }
            }
            return false;
        }
        catch
        {
            return true;
        }
    }

    #region 排行榜信息

    private System.Action<string> OnGotRankDataCB;
    internal void GetGameRank(Action<string> callBack)
    {
        // When offline, only the tip is shown and the callback is never called.
        if (!IsHaveInternet)
        {
            ShowAlertTip(getLangugae().getNetErrorTip());
        }
        else
        {
            OnGotRankDataCB = callBack;

            if (Application.isEditor)
            {
                // In the editor, the reply comes back by SendMessage to OnGotRankInfo, which
                // forwards it to the stored callback.
                StartCoroutine(TestOnPC(
                    "http://account-service.example:8100/bigbear/getAddRank/?app_id=" + this.appId,
                    "OnGotRankInfo"));
            }
        }
    }
    void OnGotRankInfo(string data)
    {
        if (OnGotRankDataCB != null)
        {
            OnGotRankDataCB(data);
        }
    }

    internal void submitRankScore(int score)
    {
        if (!IsHaveInternet)
        {
            return;
        }
        string startTime = "0";
        string nickname = "";
        Dictionary<string, object> json = new Dictionary<string, object>();
        // Builds the score JSON: the score, a fixed startTime "0", the nickname, and the current
        // time formatted as text.
        json["score"] = score;
        json["startTime"] = startTime;
        json["nickname"] = NickName;
        json["distance"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        nickname = MiniJSON.Json.Serialize(json);
    }
    #endregion


    #region 游戏存档

    private Action<bool, string> OnGameArchiveCB;
    internal void GameArchive(string data, Action<bool, string> callback)
    {
        OnGameArchiveCB = callback;
        if (Application.isEditor)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["data"] = data;
            // In the editor, the basic form is posted and the reply is routed by name to
            // OnGameArchiveResult.
            StartCoroutine(TestOnPC(
                "http://account-service.example:8100/Newgame/gameArchive",
                "OnGameArchiveResult"));
        }
    }

    /// <summary>
    /// Success only when the reply's status is "1". An empty reply, any other status, or a parse
    /// exception reports false, always with the raw reply.
    /// </summary>
    void OnGameArchiveResult(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            if (OnGameArchiveCB != null)
            {
                OnGameArchiveCB(false, data);
            }
            return;
        }
        try
        {
            Dictionary<string, object> json = (MiniJSON.Json.Deserialize(data) as Dictionary<string, object>);
            if (json != null && json.ContainsKey("status") && (json["status"] + "") == "1")
            {
                if (OnGameArchiveCB != null)
                {
                    OnGameArchiveCB(true, data);
                }
            }
            else
            {
                if (OnGameArchiveCB != null)
                {
                    OnGameArchiveCB(false, data);
                }
            }
        }
        catch
        {
            if (OnGameArchiveCB != null)
            {
                OnGameArchiveCB(false, data);
            }
        }
    }
    #endregion

    /// <summary>
    /// 显示在线排行榜。
    /// </summary>
    internal void ShowSDKRank(string type = "0")
    {
        if (Application.isEditor)
        {
            Debug.Log("该排行榜需要在手机上可见！");
        }
    }
    //isNeetSendLog 是否需要发送日志
    private System.Action<string> initLogFlagCallback;
    internal void initLogFlag(System.Action<string> callback)
    {
        initLogFlagCallback = callback;
        // The editor gets a fixed reply; on device only the callback is stored until onGotInitLog
        // runs.
        if (Application.isEditor)
        {
            string result = "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}";
            onGotInitLog(result);
        }
    }
    private void onGotInitLog(string data)
    {
        initLogFlagCallback(data);
    }

    //=====通用调用SDK API的接口=====
    Dictionary<string, System.Action<string>> callbacks = new Dictionary<string, System.Action<string>>();
    /// <summary>
    /// 调用SDK的方法 methodKey可知。param为初始化参数
    /// </summary>
    internal void CallCommonMethod(string methodKey, Dictionary<string, string> param, System.Action<string> callback)
    {
        callbacks[methodKey] = callback;
        string para = "";
        if (param != null)
        {
            // Parameters are sent as one JSON object of strings; with null parameters, the text
            // stays empty.
            para = Json.Serialize(param);
        }

        if (Application.isEditor)
        {
            Debug.Log("调用SDK方法 :" + methodKey + "(" + para + ")");
        }
    }

    /// <summary>
    /// Routes a reply to the callback registered under the reply's "name" field and passes it the
    /// whole reply. Callbacks are not removed after they run, so a later reply with the same name
    /// reaches them again. Empty or unparsable replies are ignored.
    /// </summary>
    void CallCommonMethodCallback(string param)
    {
        if (param == null || string.IsNullOrEmpty(param))
        {
            return;
        }
        try
        {
            Dictionary<string, object> json = (MiniJSON.Json.Deserialize(param) as Dictionary<string, object>);
            if (json != null && json.ContainsKey("name"))
            {
                string key = json["name"].ToString();
                if (callbacks.ContainsKey(key))
                {
                    if (callbacks[key] != null)
                    {
                        callbacks[key](param);
                    }
                }
            }
        }
        catch
        {
        }
    }
    //==================================

    //调用游戏内异常日志
    internal void recordErrorLog(string msg)
    {
    }
    //抽奖
    internal bool CanShowLottery()
    {
        // Driven only by the server parameter "RandomControl"; the default is false.
        return USDKUtils.UServerData.GetServerParamB("RandomControl", false);
    }
    //获取签到天数
    internal int GetSignedDay()
    {
        return -1;
    }

    /// <summary>
    /// 是否使用验证UI
    /// </summary>
    /// <returns>bool</returns>
    internal bool UseValidateUI()
    {
        return UseValidateUI(false);
    }
    public bool UseValidateUI(bool isGift)
    {
        // Checked in order: a forcing channel, then a special user when it is a gift, then the
        // server parameter "ShowBtUI", which defaults to true.
        if (IsForceValidateUIChannel)
            return true;
        else if (isGift && UPayment.Instance.paySDK.IsSpecialUser)
            return true;
        else
            return USDKUtils.UServerData.GetServerParamB("ShowBtUI", true);
    }


    internal bool IsForceValidateUIChannel
    {
        get
        {
            // True for any of four channel flags from USDKUtils.UChannelID; false for every other
            // channel.
            if(USDKUtils.UChannelID.IsOppo)
                return true;
            else if (USDKUtils.UChannelID.Is4399)
                return true;
            else if (USDKUtils.UChannelID.IsHuawei)
                return true;
            else if (USDKUtils.UChannelID.IsVIVO)
                return true;
            else
                return false;
        }
    }
    #region 《渠道SDKStatusBegin
    private void LeShiLoginStatus(string status)
    {
        //"1" 乐视账号登录成功   "0" 登录失败
        int _status = 0;
        // TryParse gives 0 for non-numeric input, so the status is compared as an integer with
        // UChannelSDKLoginStatus.Sucess.
        int.TryParse(status, out _status);
        if (_status == (int)UChannelSDKLoginStatus.Sucess)
        {
            OnChannelLoginResult(true);
        }
        else
        {
            OnChannelLoginResult(false);
        }
    }

    private void LoginQHSuccess()
    {
        OnChannelLoginResult(true);
    }

    private void LoginAZSuccess()
    {
        OnChannelLoginResult(true);
    }


    /// <summary>
    /// Static, and all channel login handlers report through OnChannelLoginResult to this one
    /// listener.
    /// </summary>
    static internal System.Action<bool> OnChannelLoginListener;
    //渠道用户登录回调
    void OnChannelLoginResult(bool isLoginSuccess)
    {
        if (OnChannelLoginListener != null)
        {
            OnChannelLoginListener(isLoginSuccess);
        }
    }

    internal bool hasSpreadData()
    {
        // Reports data only in the editor; on device the answer is always false.
        if (Application.isEditor)
        {
            return true;
        }
        return false;
    }
    internal void showSpreadDialog(Action<bool> callback)
    {
        if (Application.isEditor)
        {
            if (callback != null)
                callback(true);
        }
    }
    #endregion SDKStatusEnd》

    public void GetClipboardContent(Action<string> callback)
    {
        // The callback always receives an empty string.
        if (callback != null)
            callback("");
    }
    public void CopyMessageToClipboard(string message)
    {
    }

    /// <summary>
    /// 获取游戏进度
    /// </summary>
    /// <param name="isMaxLeve">最高通关关卡 or 当前关卡</param>
    internal int GetGameLevel(bool isMaxLeve)
    {
        // Gives the highest level reached when isMaxLeve is true. Otherwise it gives the current
        // level while a game is running, and the value -9999 outside a game.
        if (isMaxLeve)
        {
            return UInnerDataManager.MaxLevel;
        }
        else
        {
            if (UInnerDataManager.IsGaming)
            {
                return UInnerDataManager.CurrentLevel;
            }
            else
            {
                return -9999;
            }
        }
    }

    private void ShowAlertTip(string tip)
    {
        // Every tip in this class goes through the UPanelManager singleton, so that panel must
        // exist before any tip is shown.
        USingletonMono<UPanelManager>.Instance.ShowTips(tip);
    }

    #region 3.0游戏心跳数据、封号机制
    /// <summary>
    /// 3.0游戏心跳数据、封号机制
    /// </summary>
    internal void checkHeart(System.Action<string> callback)
    {
        // On device the callback is only stored; OnCheckHeartResult delivers the reply to it
        // later.
        if (Application.isEditor)
        {
            Debug.Log("checkHeart 该接口需要在手机上可用！");
        }
        else
            OnCheckHeartResultCallback = callback;
    }
    private System.Action<string> OnCheckHeartResultCallback = null;
    private void OnCheckHeartResult(string data)
    {
        if (OnCheckHeartResultCallback != null) OnCheckHeartResultCallback(data);
    }
    #endregion
    #region 好友对战
    /// <summary>
    /// 获取好友列表
    /// </summary>
    internal void getArenaList(Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getArenaList 该接口需要在手机上可用！");
        }
    }
    /// <summary>
    /// 获取对战对手数据
    /// </summary>
    internal void getArenaRival(System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("getArenaRival 该接口需要在手机上可用！");
        }
    }
    /// <summary>
    /// 提交对战结果
    /// </summary>
    internal void submitArenaResult(string rival_uid, string is_win, string my_srore, string rival_score, System.Action<string> callback)
    {
        if (Application.isEditor)
        {
            Debug.Log("submitArenaResult 该接口需要在手机上可用！");
        }
    }
    #endregion
    #region 游戏中心

    internal bool isFormGameCenter()
    {
        // Reports a game-center launch in the editor; on device it logs and returns false.
        if(Application.isEditor) {
            return true;
        }

        else
        {
            DortanorLog.Print("GPSDK没有isFormGameCenter方法");
            return false;
        }
    }

    internal void launchGameCenter()
    {
        if (Application.isEditor) {
            return;
        }

        DortanorLog.Print("GPSDK没有launchGameCenter方法");
    }

    #endregion
}
