/*
 * Keeps a static pool of inactive GameObjects, sorted by group name and then by key, and fills it
 * from a list of UResourceItem entries. StartLoad counts the instances still missing and arms
 * OnUpdate, which is hooked onto UTools.UTools.UpdateList. OnUpdate clones up to maxCountPerFrame
 * instances per call and reports progress until a call finds nothing left. Every clone gets a "
 * TAG:group_key" name suffix and goes straight to ReSpawn, which parks it inactive under Trans.
 * Spawn takes objects out and records them in spawnedList, ReSpawn puts them back, and Release
 * destroys pooled ones. All state is static and shared, including one reused string builder and
 * two scratch collections.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Receives loadedCount divided by totalLoadCount, so 40 done out of 160 arrives as 0.25, not 25.
/// </summary>
public delegate void OnResourceLoadingEventHandle(float percent);
public delegate void OnResourceLoadOverEventHandle();

/// <summary>
/// 预加载进度回调类型
/// </summary>
public enum UResourceCallbackType
{
    /// <summary>
    /// With this value the loading event fires after every single instantiation in OnUpdate.
    /// </summary>
    每次加载回调,
    /// <summary>
    /// With this value the loading event fires once at the start of each OnUpdate call, reporting
    /// the progress made by earlier calls.
    /// </summary>
    每帧结束回调
}
/// <summary>
/// T:支持sinleton
/// </summary>
public class UResourceManager : Singleton<UResourceManager> {
    /// <summary>
    /// Both events are static, and OnUpdate clears them together when loading completes, so
    /// handlers from one StartLoad do not fire for the next.
    /// </summary>
    private static event OnResourceLoadingEventHandle OnResourceLoading;
    private static event OnResourceLoadOverEventHandle OnResourceLoadOver;
    private static UStringBuilder stringBuilder = new UStringBuilder(100);
    /// <summary>
    /// Runs once, before the first use of any static member. The pool, the item list and the update
    /// hook therefore exist before any caller touches the class, including UResourcePool.Awake.
    /// </summary>
    static UResourceManager()
    {
        //构造函数
        Initialize();
    }

    /// <summary>
    /// 每次预加载最大数量
    /// </summary>
    public static int maxCountPerFrame = 100;
    public static bool IsLog = true;

    [SerializeField]
    [EditorName("预加载列表", false)]
    internal static List<UResourceItem> poolItems;
    [HideInInspector]
    public static UResourceCallbackType poolEventFrequency = UResourceCallbackType.每帧结束回调;
    //定义嵌套的2层Dictionary
    //外层Dictionary的KEY：组名称，组名称的意义是为了今后可批量销毁单组对象
    //内层Dictionary的KEY:对象的类型名，这是为了便于检索所有：如检索特效名称
    //内层List:记录同类对象,这里不使用(Clone)在HIErarchy中重命名规则
    static Dictionary<string, Dictionary<string, List<GameObject>>> objPool = null;
    /// <summary>
    /// Scratch references overwritten by Spawn, Release, ReSpawn and CanSpawn. Nested calls, such
    /// as CheckDynamicInstantiate into CanSpawn and then Spawn, reassign them, so no method reads
    /// them from an earlier call.
    /// </summary>
    static List<GameObject> tmpPoolList;
    static Dictionary<string, List<GameObject>> tmpGroupList;
    static string type = "";
    /// <summary>
    /// 启动池
    /// </summary>
    private static void Initialize()
    {
        // Replaces the item list, so items are added through AddPoolItem after this point;
        // UResourcePool later points its own field at this same list.
        poolItems = new List<UResourceItem>();
        objPool = new Dictionary<string, Dictionary<string, List<GameObject>>>();
        if (IsLog) Debug.Log("缓存池初始化完成！" + Trans);
        // From here OnUpdate runs on each invocation of that list, but it does nothing until
        // StartLoad sets startLoad.
        UTools.UTools.UpdateList += OnUpdate;
    }
    static bool startLoad = false;
    /// <summary>
    /// CheckNeedLoadItem resets these counters: totalLoadCount holds the instances missing when
    /// StartLoad ran, and loadedCount holds the attempts made since.
    /// </summary>
    static int loadedCount = 0;
    static int totalLoadCount = 0;

    private static void OnUpdate()
    {
        if (startLoad)
        {
            // Counts instantiations in this call only, both to enforce maxCountPerFrame and to
            // detect completion.
            int loadedByFrame = 0;
            CheckLoadingCallback(UResourceCallbackType.每帧结束回调);
            for (int i = 0, j = 0,m= poolItems.Count; i < m; i++)
            {
                // Remaining work is recomputed from each item's own counters, so finished items
                // give 0 and a partly loaded item resumes where the previous call stopped.
                j = poolItems[i].count - poolItems[i].loadedCount;
                for (int n = 0; n < j; n++)
                {
                    Instantiate(poolItems[i]);
                    CheckLoadingCallback(UResourceCallbackType.每次加载回调);
                    // Counts the attempt even when Instantiate returned false, so a failing item
                    // does not stall progress.
                    loadedCount++;
                    loadedByFrame++;
                    poolItems[i].loadedCount++;
                    // Returning here skips the completion check, so completion is only seen by a
                    // later call.
                    if (loadedByFrame >= maxCountPerFrame)
                        return;
                }
            }
            // Example: 250 missing with maxCountPerFrame 100 loads 100, 100 and 50 over three
            // calls; the fourth call loads nothing and fires OnResourceLoadOver.
            if (loadedByFrame == 0)
            {
                startLoad = false;
                if (OnResourceLoadOver != null)
                {
                    OnResourceLoadOver();
                    // Both events are cleared only when a completion handler was present.
                    OnResourceLoadOver = null;
                    OnResourceLoading = null;
                }
            }
           
        }
    }
    private static void CheckLoadingCallback(UResourceCallbackType type)
    {
        if (poolEventFrequency == type&& OnResourceLoading != null)
        {
            OnResourceLoading(GetLoadingPercent());
        }
    }
    private static float GetLoadingPercent()
    {
        // Example: 100 loaded of 250 gives 0.4.
        return (float)loadedCount / (float)totalLoadCount;
    }
    private static void CheckNeedLoadItem()
    {
        loadedCount = 0;
        totalLoadCount = 0;
        for (int i = 0; i < poolItems.Count; i++)
        {
            // Items already at or past their target are skipped, so they never subtract from the
            // total.
            if (poolItems[i].loadedCount >= poolItems[i].count)
            {
                //说明此条记录不需要加载
                continue;
            }
            // Example: count 5 with loadedCount 2 adds 3.
            totalLoadCount += (poolItems[i].count - poolItems[i].loadedCount)
                ;
        }
    }
    /// <summary>
    /// Returns the first entry matching both group and key; later duplicates added through
    /// AddPoolItem are never reached.
    /// </summary>
    private static UResourceItem GetPoolItemByType(string groupName, string key)
    {
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].groupName == groupName && poolItems[i].key == key)
            {
                return poolItems[i];
            }
        }
        if (IsLog) Debug.Log("池中未配置该对象！ :" + groupName + " key:" + key);
        return null;
    }
    private static bool Instantiate(UResourceItem item)
    {
        // A prefab reference wins over prefabPath. A prefab loaded from Resources is cached in
        // item.prefab, so later instances skip the load.
        if (item.prefab != null)
        {
            Instantiate(item.prefab, item.groupName, item.key);
        }
        else if (item.prefabPath != "" && item.prefabPath != null && item.prefabPath.Length > 0)
        {
            item.prefab = Resources.Load<GameObject>(item.prefabPath);
            if (item.prefab == null)
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("Group:{0}-Key:{1}加载Resources下{2}失败！",
                     item.groupName, item.key, item.prefabPath);
                if (IsLog) Debug.LogError(stringBuilder.ToString());
                stringBuilder.Clear();
                stringBuilder.AppendFormat("ErrorSpawn:{0}_{1}",
                     item.groupName, item.key);
                // The empty GameObject becomes the item's prefab, so later calls find a prefab and
                // clone it. Returning false keeps CheckDynamicInstantiate from spawning now.
                item.prefab = new GameObject(stringBuilder.ToString());
                return false;
            }
            Instantiate(item.prefab, item.groupName, item.key);
        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("UResourceItem中路径和预制体都为空！{0}_{1}",
                        item.groupName, item.key);
            if (IsLog) Debug.Log(stringBuilder.ToString());
            return false;
        }
        return true;

    }
    private static void Instantiate(GameObject prefab, string groupName, string key)
    {
        GameObject obj = Object.Instantiate(prefab);
        stringBuilder.Clear();
        // Example: a clone named "Coin(Clone)" in group "fx" with key "gold" becomes "Coin(Clone)
        // TAG:fx_gold", the form that ReSpawn(GameObject) parses back.
        stringBuilder.AppendFormat("{0} TAG:{1}_{2}",
                        obj.transform.name, groupName, key);
        obj.transform.name = stringBuilder.ToString();
        // New clones go straight into the pool, inactive, and are handed out only later through
        // Spawn.
        ReSpawn(obj, groupName, key);
    }
    private static void Instantiate(string resourcesPath, string groupName, string key)
    {
        Instantiate(Resources.Load<GameObject>(resourcesPath), groupName, key);
    }
    /// <summary>
    /// Objects currently out of the pool: Spawn adds them, and ReSpawn and Release remove them.
    /// </summary>
    static List<GameObject> spawnedList = new List<GameObject>();
    public static GameObject[] GetSpawnedObjects()
    {
        return spawnedList.ToArray();
    }

    /// <summary>
    /// 添加预加载数量
    /// </summary>
    /// <param name="groupName"></param>
    /// <param name="key"></param>
    /// <param name="addCount"></param>
    public static void AddItemCount(string groupName, string key, int addCount)
    {
        // Only the first matching entry is raised. The extra instances are created by the next
        // StartLoad, or by a load already running, since OnUpdate recomputes the remaining count
        // on each call.
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].key == key && poolItems[i].groupName == groupName)
            {
                poolItems[i].count = poolItems[i].count + addCount;
                return;
            }
        }
        if (IsLog) Debug.Log("添加数量失败，没有在库中找到键值：" + key);
    }
    /// <summary>
    /// 添加预加载项
    /// </summary>
    /// <param name="item"></param>
    public static void AddPoolItem(UResourceItem item)
    {
        poolItems.Add(item);
    }
    /// <summary>
    /// 开始执行加载
    /// </summary>
    /// <param name="onLoadingCallback"></param>
    /// <param name="onLoadOverCallback"></param>
    /// <param name="singleCallback"></param>
    public static void StartLoad(OnResourceLoadingEventHandle onLoadingCallback,OnResourceLoadOverEventHandle onLoadOverCallback, bool singleCallback = true)
    {
        // Removing before adding keeps the same handler from being subscribed twice when StartLoad
        // is called repeatedly; removing a handler that is not subscribed has no effect.
        if (singleCallback)
        {
            OnResourceLoading -= onLoadingCallback;
            OnResourceLoadOver -= onLoadOverCallback;
        }
        OnResourceLoading += onLoadingCallback;
        OnResourceLoadOver += onLoadOverCallback;
        // Counters are set before startLoad, so the first OnUpdate call already reports against
        // the new total.
        CheckNeedLoadItem();
        startLoad = true;

    }

    /// <summary>
    /// 释放所有组的对象
    /// </summary>
    public static void ReleaseAll()
    {
        // Works on a copy of the group names so the dictionaries can change while groups are
        // released.
        List<string> st = new List<string>(objPool.Keys);
        for (int i = 0; i < st.Count; i++)
        {
            ReleaseGroup(st[i]);
        }
        st.Clear();
        st = null;
    }
    /// <summary>
    /// 根据组名释放对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    public static void ReleaseGroup(string groupName)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            // A copy of the keys is needed because Release removes a key from this dictionary once
            // its list is empty.
            List<string> st = new List<string>(tmpGroupList.Keys);
            for (int i = 0; i < st.Count; i++)
            {
                Release(groupName, st[i]);
            }
            st.Clear();
            st = null;
        }
    }
    /// <summary>
    /// 释放对象池中的对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    /// <param name="key">类型名称</param>
    /// <param name="count">需要释放的个数，如果为0则清空对象</param>
    public static void Release(string groupName, string key, int count = 0)
    {
        tmpPoolList = null;
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}",groupName, key);
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key,out tmpPoolList) && tmpPoolList.Count > 0)
            {
                // Zero, or more than is pooled, means all. With 5 pooled, Release(g, k, 2)
                // destroys 2 and leaves 3, while Release(g, k) destroys all 5.
                if (count == 0 || count > tmpPoolList.Count)
                {
                    count = tmpPoolList.Count;
                }
                for (int i = 0; i < count; i++)
                {
                    // Objects are always taken from index 0, so the oldest pooled go first.
                    if (spawnedList.Contains(tmpPoolList[0]))
                    {
                        spawnedList.Remove(tmpPoolList[0]);
                    }
                    Object.Destroy(tmpPoolList[0]);
                    tmpPoolList.RemoveAt(0);
                }
                if (tmpPoolList.Count == 0)
                {
                    // An emptied key is dropped, but the group entry stays in objPool.
                    tmpGroupList.Remove(key);
                }
                objPool[groupName] = tmpGroupList;
            }
        }
        else
        {
            if (IsLog) Debug.Log("缓存池中没有组 " + groupName);
        }
    }
    /// <summary>
    /// 回收对象，但需要谨慎，随着场景的切换，部分静态对象会被销毁
    /// </summary>
    /// <param name="obj">游戏对象</param>
    public static void ReSpawn(GameObject obj)
    {
        // With an empty key, ReSpawn recovers the group and key from the object's name.
        ReSpawn(obj, "", "");
    }

    public static void ReSpawn(GameObject obj, string groupName, string key)
    {

        if (obj == null)
        {
            if (IsLog) Debug.LogError("回收对象为空！！！");
            return;
        }
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);
        // Parsing example: "Coin(Clone) TAG:fx_gold" loses "(Clone)" and keeps the text after the
        // last colon, "fx_gold". It is then split at the first underscore into group "fx" and key
        // "gold", so group names cannot contain an underscore while keys can.
        if (key.Length == 0)
        {
            key = obj.name;
            if (key.LastIndexOf(":") < 0)
            {
                if (IsLog) Debug.LogError("回收对象Name被修改后无法解析groupName与key，请手动传递！");
                return;
            }
            key = key.Replace("(Clone)", "");
            key = key.Substring(key.LastIndexOf(":") + 1);
            groupName = key.Substring(0, key.IndexOf('_'));
            key = key.Substring(key.IndexOf('_') + 1);
            stringBuilder.Clear();
            stringBuilder.Append(key);

        }
        // The object is parented and deactivated before it is stored.
        obj.transform.parent = Trans;
        obj.SetActive(false);
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.ContainsKey(key))
            {
                // Returning the same object twice does not add it twice.
                if (!tmpGroupList[key].Contains(obj))
                {
                    tmpGroupList[key].Add(obj);
                }
            }
            else
            {
                tmpGroupList.Add(key, new List<GameObject> { obj });
            }
            objPool[groupName] = tmpGroupList;
        }
        else
        {
            Dictionary<string, List<GameObject>> dic = new Dictionary<string, List<GameObject>>();
            dic.Add(key, new List<GameObject> { obj });
            objPool.Add(groupName, dic);
        }
        if (spawnedList.Contains(obj))
        {
            spawnedList.Remove(obj);
        }

    }
    /// <summary>
    /// 获取一个对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    /// <param name="key">类型名称</param>
    /// <returns>返回一个对象池中已经存在实例，或者实例化一个对象返回</returns>
    public static GameObject Spawn(string groupName, string key)
    {

        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);
        GameObject obj = null;
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key,out tmpPoolList) && tmpPoolList.Count > 0)
            {
                // Pooled objects are handed out from index 0.
                obj = tmpPoolList[0];
                tmpPoolList.RemoveAt(0);
                tmpGroupList[key]= tmpPoolList;
                objPool[groupName]= tmpGroupList;
            }
            else
            {
                if (IsLog) Debug.Log("池中预存对象不足：" + stringBuilder.ToString());
                // An empty or missing key list falls through to CheckDynamicInstantiate, which may
                // create one instance.
                obj = CheckDynamicInstantiate(groupName, key);
            }
        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("组 {0} 中没有键名为 {1} 的缓存对象！", groupName, key);
            if (IsLog) Debug.Log(stringBuilder.ToString());
            obj = CheckDynamicInstantiate(groupName, key);
        }
        // The object is only activated and stays under Trans, so placing it is up to the caller.
        if (null != obj)
        {
            obj.SetActive(true);
            if (!spawnedList.Contains(obj))
                spawnedList.Add(obj);
        }
        return obj;
    }
    private static bool CanSpawn(string groupName, string key)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
               return true;
            }
        }
        return false;
    }
    private static GameObject CheckDynamicInstantiate(string groupName, string key)
    {
        // Reuses a pooled object first, which matters when DynamicSpawn calls in while objects are
        // already pooled.
        if (CanSpawn(groupName, key))
        {
            return Spawn(groupName, key);
        }
        else
        {

            GameObject obj = null;
            UResourceItem configItem = GetPoolItemByType(groupName, key);
            if (configItem == null)
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("列表中找不到该条数据:{0}_{1}", groupName, key);
                if (IsLog) Debug.Log(stringBuilder.ToString());
                return null;
            }
            if (configItem.dynamicInstantiate)
            {
                // Instantiate puts one new object into the pool, so this Spawn call finds it there
                // and does not recurse again.
                if (Instantiate(configItem))
                {
                    obj = Spawn(groupName, key);
                }
            }
            else
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("池中预存对象不足且不准动态生成：{0}_{1}", groupName, key);
                if (IsLog) Debug.Log(stringBuilder.ToString());
                return null;
            }
            return obj;
        }
    }
    /// <summary>
    /// 动态生成一个对象，慎用无缓存的对象可以直接用SpawnHelper生成
    /// </summary>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public static GameObject DynamicSpawn(UResourceItem itemData)
    {
        
        // An existing entry with the same group and key wins, including its dynamicInstantiate
        // flag; itemData is stored only when no such entry exists.
        UResourceItem ri = GetPoolItemByType(itemData.groupName, itemData.key);
        if (ri == null)
        {
            AddPoolItem(itemData);
        }
        return CheckDynamicInstantiate(itemData.groupName, itemData.key);
    }
}
