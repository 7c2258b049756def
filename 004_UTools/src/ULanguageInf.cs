/*
 * Default Chinese tip texts for messages shown to users; every method is virtual, so a subclass
 * can replace any text, for example for another language.
 */
using UnityEngine;
using System;

public class ULanguageInf {



    public virtual String getInvalidTip()
    {
        return "无效的操作";
    }

    public virtual String getNetErrorTip()
    {
        return "网络异常，请检查你的网络！";
    }

    public virtual String getActivityNotOpenTip()
    {
        return "活动暂未开启，敬请期待";
    }


    /// <summary>
    /// The default format puts name before num, so name "X" with 5 gives a text ending in "X x 5".
    /// </summary>
    public virtual String getAddItemTip(int itemId, string name, int num)
    {
        return string.Format("恭喜你获得{0} x {1}", name, num);
    }

    public virtual String getUpgradeTip(int itemId, string name, int num)
    {
        return string.Format("恭喜你升级 {0} x {1}级", name, num);
    }

    public virtual String getOpenLevelTip(int num)
    {
        return string.Format("恭喜你解锁关卡到 {0}", num);
    }

    public virtual String getOpenAllLevelTip()
    {
        return "恭喜你解锁所有关卡";
    }

    public virtual String getCostItemTip(int itemId, string name, int num)
    {
        return string.Format("消耗 {0} x {1}", name, num);
    }

    public virtual String getSensitivewordTip()
    {
        return "用户名带有敏感词，请重新输入！";
    }

}
