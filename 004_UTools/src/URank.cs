/*
 * Keeps the player's daily best score and distance, plus all-time bests, in UPlayerUtils storage.
 * New daily-best scores are submitted to the UAldenia ranking service, and the ranking board is
 * fetched from it. Initialize must run first, so that Read can reset the daily records on a new
 * day and load them into highestScore and highestDistance. GetGameRank stores the caller's
 * callback and a fresh URankData in static fields; OnGotRankData fills that object from the server
 * JSON and hands it back.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UTools;

/// <summary>
/// Ranking board as delivered to the caller; overTime holds the formatted remaining time or an
/// empty string.
/// </summary>
public class URankData
{
    public string overTime;
    public string userCount;
    public string imageUrl;
    public URankUser mSelf;
    public List<URankUser> rankUsers;
}
/// <summary>
/// The defaults stand in for fields the server omits; mySelf marks the entry built from the
/// player's own rank.
/// </summary>
public class URankUser
{
    public string nickName = "--";
    public string userId = "";
    public string score = "0";
    public int rank = 0;
    public bool mySelf = false;
    public void LogShow()
    {
        Debug.Log("nickName:" + nickName + " userId:" + userId + " rank:" + rank + " score:" + score);
    }
}
static class URank
{
    internal static int highestScore = 0;
    internal static int highestDistance = 0;

    /// <summary>
    /// Shared by GetGameRank and OnGotRankData; a second request replaces both this object and the
    /// callback before the first reply arrives.
    /// </summary>
    static URankData mData;

    static Action<URankData> OnGotRankDataCB;

    internal static void Initialize() {
        Read();
    }

    static void Read() {
        // Compares the stored day of the month with today's; when they differ, the daily records
        // are reset to encoded zeros and the new day is saved.
        int today = UPlayerUtils.GetInt("highestScoreDay", -1);

        int todayCal = System.DateTime.Now.Day;
        if (today != todayCal) {//重置每日纪录
            UPlayerUtils.Save("highestScoreDay", todayCal);
            UPlayerUtils.Save("highestScore", MD5Code.Encode("0"));
            UPlayerUtils.Save("highestDistance", MD5Code.Encode("0"));
        }
        // Records are stored as MD5Code-encoded strings and are decoded and then parsed as int; a
        // stored value that does not decode to an integer makes int.Parse throw.
        highestScore = int.Parse(MD5Code.Decode(UPlayerUtils.GetString("highestScore", MD5Code.Encode("0"))));
        highestDistance = int.Parse(MD5Code.Decode(UPlayerUtils.GetString("highestDistance", MD5Code.Encode("0"))));
    }

    //游戏分数
    static bool SaveScore(int score) {
        int record = int.Parse(MD5Code.Decode(UPlayerUtils.GetString("highestScore", MD5Code.Encode("0"))));
        Debug.Log("SaveScore: highestScore:" + record + " new Score:" + score);
        // MaxScore is the all-time best, kept under a separate key that is never reset daily,
        // while record is today's best.
        if (score > MaxScore) {
            MaxScore = score;
        }
        // Returns true only for a strict improvement on today's record; an equal score leaves it
        // untouched.
        if (score > record) {
            Debug.Log("New Record: " + score);
            UPlayerUtils.Save("highestScoreDay", System.DateTime.Now.Day);
            UPlayerUtils.Save("highestScore", MD5Code.Encode(score.ToString()));
            highestScore = score;
            return true;
        }
        return false;
    }

    internal static float MaxScore {
        get {
            return UPlayerUtils.GetFloat("highestScore_keep", 0);
        }
        set {
            UPlayerUtils.Save("highestScore_keep", value);
        }
    }
    internal static float MaxDistance {
        get {
            return UPlayerUtils.GetFloat("highestDistance_keep", 0);
        }
        set {
            UPlayerUtils.Save("highestDistance_keep", value);
        }
    }
    /// <summary>
    /// Uses the same scheme as SaveScore for distance, except that the day stamp is not rewritten
    /// here.
    /// </summary>
    internal static bool SaveDistance(int dis) {
        int record = int.Parse(MD5Code.Decode(UPlayerUtils.GetString("highestDistance", MD5Code.Encode("0"))));
        Debug.Log("SaveDistance: highestDistance:" + record + " new Distance:" + dis);
        if (dis > MaxDistance) {
            MaxDistance = dis;
        }
        if (dis > record) {
            Debug.Log("New Record: " + dis);
            UPlayerUtils.Save("highestDistance", MD5Code.Encode(dis.ToString()));
            highestDistance = dis;
            return true;
        }
        return false;
    }

    //玩家游戏结束时，调用传入玩家分数值
    internal static void HandlePlayerScoreOnGameOver(int score) {
        // Ties are uploaded too: with highestScore at 120, a score of 120 is saved (SaveScore
        // returns false) and still submitted.
        if (highestScore <= score) {
        Debug.Log("uploadScore:highestScore:" + highestScore + " score:" + score);
        SaveScore(score);
        UAldenia.Instance.submitRankScore(score);
        }
    }


    //所有用户的排行榜
    internal static void GetGameRank(Action<URankData> callBack) {
        mData = new URankData();
        OnGotRankDataCB = callBack;
        UAldenia.Instance.GetGameRank(OnGotRankData);
    }

    static void OnGotRankData(string data)
    {
        Debug.Log("data:" + data);
        // An empty reply returns without calling the callback; a reply whose status is not 1 still
        // calls it with the empty URankData.
        if (string.IsNullOrEmpty(data))
            return;

        Dictionary<string, object> mRoot = Json.Deserialize(data) as Dictionary<string, object>;
        if (mRoot["status"].ToString() == "1")
        {
            mRoot = mRoot["data"] as Dictionary<string, object>;

            mData.overTime = mRoot["time"] + "";

            int hasTimeInt = 0;
            if (int.TryParse(mData.overTime, out hasTimeInt))
            {
                // time is read as seconds remaining and turned into a days, hours and minutes
                // text.
                mData.overTime = GetTimeFormatStr(hasTimeInt);
            }
            else
            {
                mData.overTime = "";
            }

            try
            {
                // A missing count key throws, and the text 100000+ is used instead.
                mData.userCount = mRoot["count"] + "";
            }
            catch
            {
                mData.userCount = "100000+";
            }
            mData.imageUrl = mRoot["images"].ToString();

            //解析自己的信息
            Dictionary<string, object> rankMy = mRoot["myrank"] as Dictionary<string, object>;
            List<object> rankAll = mRoot["rank"] as List<object>;
            mData.mSelf = new URankUser();
            if (rankMy != null)
            {
                mData.mSelf.mySelf = true;
                mData.mSelf.nickName = "我";
                mData.mSelf.score = rankMy["score"] + "";
                mData.mSelf.rank = int.Parse(rankMy["rank"] + "");
            }
            else
            {
                // When the board has no rank for the player, today's best is resubmitted; because
                // of the tie rule this always submits.
                HandlePlayerScoreOnGameOver(highestScore);
            }

            if (rankAll.Count > 0)
            {
                int[] showRankIndex = new int[8];
                mData.rankUsers = new List<URankUser>();
                // A bad entry stops parsing, and users already added stay in the list.
                try
                {
                    URankUser user;
                    Dictionary<string, object> userData = null;
                    for (int i = 0; i < rankAll.Count; i++)
                    {
                        userData = rankAll[i] as Dictionary<string, object>;
                        user = new URankUser();
                        user.userId = userData["uid"] + "";
                        user.nickName = userData["nickname"] + "";
                        user.score = userData["score"] + "";
                        user.rank = int.Parse(userData["rank"] + "");

                        mData.rankUsers.Add(user);
                    }
                }
                catch
                {
                    Debug.Log("allRankJson error.");
                }
            }
        }
        if (OnGotRankDataCB != null)
        {
            OnGotRankDataCB(mData);
        }
    }

    /// <summary>
    /// Example: 90061 seconds gives 1 day, 1 hour (3661 / 3600) and 1 minute (61 / 60), shown as
    /// 1天1时1分. Seconds are dropped, and anything under a minute returns an empty string.
    /// </summary>
    static string GetTimeFormatStr(int time)
    {
        int days = time / (24 * 3600);
        int hours = (time - days * 24 * 3600) / 3600;
        int minutes = (time % 3600) / 60;
        int seconds = time % 60;
        string s_time = "";
        if (days > 0 || hours > 0 || minutes > 0)
        {
            s_time = days + "天" + hours + "时" + minutes + "分";
        }
        return s_time;
    }


}
