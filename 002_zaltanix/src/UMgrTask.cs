/*
 * Runs one linear chain of tasks loaded as UDataTask rows, whose ids count up from 8001. Init
 * binds the MarketSystem and resumes the task saved under TASK_IND_KEY; NextTask moves to id + 1
 * and saves it. UpdateProgress receives a statistic key and value and checks them against the
 * task's checkValue, either as an absolute total (GLOBAL) or as growth since a stored baseline
 * (QUEST). It then calls the single registered UI listener. The static helpers build statistic
 * names by putting a prefix before a zone name.
 */
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using UTools;
using Zenject;

// 脚本唯一路径
//#BEGINPATH#Assets/Ni-Dortanor/UGame/Data/Scripts/DataSystem/UMgrTask.cs

// 插入自定义文本码
//#BEGINCODE#
public class UMgrTask
{
    public const string BUILD_PREFIX = "BUILD_";
    public const string REACHLEVEL_PREFIX = "REACHLEVEL_";
    public const string ATTENDED_CUSTOMERS_PREFIX ="ATTENDEDCUSTOMERS_";
    public const string REACH_EVOLUTION = "REACH_EVOLUTION";

    /// <summary>
    /// Stored through UPlayerUtils: the id of the active task, and the QUEST baseline captured when
    /// that task began.
    /// </summary>
    private const string TASK_IND_KEY = "taskIndKey";
    private const string TASK_START_KEY = "taskStartKey";
    /// <summary>
    /// Each helper only joins a prefix and the zone, so GetBuildStatistic("A") returns "BUILD_A".
    /// </summary>
    public static string GetReachLevelStatistic(string zone)
    {
        return REACHLEVEL_PREFIX + zone;
    }
    public static string GetAttendedCustomerStatistic(string zone)
    {
        return ATTENDED_CUSTOMERS_PREFIX + zone;
    }
    public static string GetBuildStatistic(string zone)
    {
        return BUILD_PREFIX + zone;
    }
    public static string GetBuildCabinStatistic(string zone)
    {
        return "BUILD_CABIN_" + zone;
    }

    private UDataTask[] data;
    private MarketSystem marketSystem;
    /// <summary>
    /// The baseline subtracted from the statistic for QUEST tasks in UpdateProgress.
    /// </summary>
    private int startValue;
    private System.Action uiCallback;

    /// <summary>
    /// 获取当前任务数据
    /// </summary>
    public UDataTask currTask { get; private set; }
    /// <summary>
    /// 是否还有任务
    /// </summary>
    public bool hasTask { get; private set; }
    /// <summary>
    /// 任务进度提示
    /// </summary>
    public string progressLabel { get; private set; }
    /// <summary>
    /// 任务进度比例
    /// </summary>
    public float progressValue { get; private set; }
    /// <summary>
    /// 任务是否完成
    /// </summary>
    public bool isTaskComplete { get; private set; }

    /// <summary>
    /// 判断任务context类型
    /// </summary>
    public enum TaskContext
    {
        GLOBAL,   //全局统计
        QUEST     //任务统计
    }

    public UMgrTask()
    {
        var list = UDataManager.Find<UDataTask>();
        data = list.ToArray();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="marketSystem"></param>
    public void Init(MarketSystem marketSystem)
    {
        // marketSystem must be assigned before InitTask runs, because InitTask reads statistics
        // from it. Any listener from an earlier run is dropped.
        this.marketSystem = marketSystem;
        uiCallback = null;
        TestInit();
        InitTask(true);//isInit初始化任务
    }
    private void TestInit()
    {
    }
    /// <summary>
    /// 根据标识符id获取数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private UDataTask GetDataForId(int id)
    {
        // Ids are assumed to run contiguously from 8001 in the order Find returns them. With 10
        // rows, ids 8001 to 8010 resolve to indexes 0 to 9, and 8011 returns null.
        if (id < 8001 || id >= 8001 + data.Length)
        {
            return null;
        }
        return data[id - 8001];
    }
    /// <summary>
    /// 初始化或切换下一个任务
    /// </summary>
    /// <param name="isInit"></param>
    private void InitTask(bool isInit)
    {
        //如果是初始化任务，从记录中读取
        var taskIndex = isInit ? UPlayerUtils.GetInt(TASK_IND_KEY, 8001) : this.currTask.id + 1;
        // taskIndex is the saved id on init, 8001 if none was saved, or the current id + 1 when
        // advancing. An id with no row sets hasTask to false and returns before anything is saved,
        // so the stored index stays unchanged.
        currTask = GetDataForId(taskIndex);
        hasTask = currTask != null;
        if (!hasTask) return;
        //更改任务数据
        if (!isInit)
        {
            //切换下一个任务
            UPlayerUtils.Save(TASK_IND_KEY, taskIndex);
            //刷新状态
            isTaskComplete = false;
        }
        // checkContext is an int cast to TaskContext; in enum order, 0 is GLOBAL and 1 is QUEST.
        // Any other value matches neither case in UpdateProgress, so progress stays at 0.
        var tc = (TaskContext)currTask.checkContext;
        // QUEST progress counts from a baseline: the saved start value on load, the current
        // statistic when a new task begins (saved for the next load).
        if (tc == TaskContext.QUEST)
        {
            //任务统计更新
            startValue = isInit ? UPlayerUtils.GetInt(TASK_START_KEY, 0) : marketSystem.GetStatistic(currTask.checkType);
            if (!isInit) UPlayerUtils.Save(TASK_START_KEY, startValue);
        }

       

        //刷新进度
        UpdateProgress(currTask.checkType, marketSystem.GetStatistic(currTask.checkType));//这里拿到的是统计数据

    }
    /// <summary>
    /// 播放激励视频，完成任务跳转下一个任务
    /// </summary>
    public void NextTask()
    {
        // InitTask(false) reads currTask.id, so it cannot run once the chain is exhausted.
        if (!hasTask) return;
        InitTask(false);
    }
    /// <summary>
    /// 更新UI刷新，如果带参数，会刷新进度的显示
    /// </summary>
    /// <param name="callback"></param>
    public void SetListener(System.Action callback)
    {
        // Only one listener is held. A new one replaces the old, and passing null removes it.
        if (uiCallback != null) uiCallback = null;
        uiCallback = callback;
    }

    /// <summary>
    /// Updates are ignored when there is no task, when the task is already complete (until NextTask
    /// clears the flag) or when the key differs from checkType. For example, a QUEST task with
    /// baseline 40, value 55 and checkValue 20 gives cal 15, progressValue 0.75, the label "15/20",
    /// and no completion.
    /// </summary>
    public void UpdateProgress(string key, int val)
    {
        if (!hasTask) return;
        if (isTaskComplete) return;
        if (currTask.checkType != key) return;
        var tc = (TaskContext)currTask.checkContext;
        float cal = 0;
        switch (tc)
        {
            case TaskContext.GLOBAL:
                cal = val;
                break;
            case TaskContext.QUEST:
                cal = val - startValue;
                break;
        }
        isTaskComplete = cal >= currTask.checkValue;
        // The ratio is not clamped, so 30 against a target of 20 gives 1.5.
        progressValue = cal / currTask.checkValue;
        progressLabel = $"{Mathf.RoundToInt(cal)}/{currTask.checkValue}";
        uiCallback?.Invoke();
    }

    /// <summary>
    /// Returns 0 when data is null; otherwise the number of loaded task rows.
    /// </summary>
    public int DataCount()
    {
        if (data==null)
        {
            return 0;
        }
        return data.Length;
    }
}
