/*
 * Static facade over UDataSupport.Instance for level progress, game state, item levels, counts and
 * names, and package data; it holds no state of its own and reads through to the singleton on each
 * call.
 */
using UnityEngine;

/// <summary>
/// 管理 游戏进度 通过关卡 道具 奖励 等信息
/// </summary>
static class UInnerDataManager
{


    /// <summary>
    /// 通关关卡的最大关卡数
    /// </summary>
    public static int MaxLevel
    {
        get
        {
            return UDataSupport.Instance.PassedGameLevel;
        }
    }

    /// <summary>
    /// 当前游戏中的进度
    /// </summary>
    public static int CurrentLevel
    {
        get
        {
            return UDataSupport.Instance.CurrentGameLevel;
        }
    }

    /// <summary>
    /// 是否正在游戏中
    /// </summary>
    public static bool IsGaming
    {
        get
        {
            return UDataSupport.Instance.IsGaming;
        }
    }

    /// <summary>
    /// 获取礼包数据
    /// </summary>
    public static string PakcageData
    {
        get
        {
            return UDataSupport.Instance.GetPakcageData();
        }
    }

    /// <summary>
    /// 当前游戏进度到该关卡
    /// </summary>
    /// <param name="levelTo"></param>
    public static void OpenLevel(int levelTo)
    {
        UDataSupport.Instance.OpenLevel(levelTo);
    }

    public static int GetItemLevel(int itemId)
    {
        return UDataSupport.Instance.GetItemLevel(itemId);

    }
    /// <summary>
    /// levelUp is passed on as given; unlike ChangeItemCount, there is no sign handling here.
    /// </summary>
    public static void UpgradeItemLevel(int itemId, int levelUp)
    {
        UDataSupport.Instance.UpgradeItemLevel(itemId, levelUp);


    }

    public static int GetItemCount(int itemId)
    {
        return UDataSupport.Instance.GetItemCount(itemId);
    }


    public static bool ChangeItemCount(int itemId, int changedCount)
    {
        // A signed change: zero or a positive amount adds and reports true, while a negative
        // amount spends its absolute value (-3 uses 3) and returns the result of UseItemCount.
        if (changedCount >= 0)
        {
            UDataSupport.Instance.AddItemCount(itemId, changedCount);
            return true;
        }
        else
        {
            return UDataSupport.Instance.UseItemCount(itemId, -changedCount);

        }
    }

    public static string GetItemName(int itemId)
    {
        return UDataSupport.Instance.GetItemName(itemId);
    }

}
