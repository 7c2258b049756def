/*
 * On Awake, copies inspector settings into UResourceManager and registers the inspector's preload
 * items there. It then shares the manager's list, so the inspector helpers read and extend what
 * the manager loads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UResourcePool : MonoBehaviour
{//每帧最大加载项
    [EditorName("每帧最大加载数", false)]
    public int maxCountPerFrame = 100;
    public bool isLog = false;
    [EditorName("预加载列表", false)]
    [SerializeField]
    private List<UResourceItem> poolItems;

    private ItemPrefabShowType showType;
    /// <summary>
    /// 获取预加载列表
    /// </summary>
    /// <returns></returns>
    public UResourceItem[] GetInspectorPoolItems()
    {
        return poolItems.ToArray();
    }
    /// <summary>
    /// 添加预加载项
    /// </summary>
    public void AddInspectorPoolItem(UResourceItem item)
    {
        poolItems.Add(item);
    }
    /// <summary>
    /// 根据组名获取预加载列表
    /// </summary>
    /// <returns></returns>
    public UResourceItem[] GetInspectorItemsByGroup(string groupName)
    {
        List<UResourceItem> _poolItems = new List<UResourceItem>();
        for (int i = 0, m = poolItems.Count; i < m; i++)
        {
            if (poolItems[i].groupName == groupName)
            {
                _poolItems.Add(poolItems[i]);
            }
        }
        return _poolItems.ToArray();
    }
    // Use this for initialization
    void Awake()
    {
        //初始化设置
        UResourceManager.maxCountPerFrame = maxCountPerFrame;
        UResourceManager.IsLog = isLog;
        IPoolItemHandler itemHandler = GetComponent<IPoolItemHandler>();
        for (int i = 0; i < poolItems.Count; i++)
        {
            UResourceItem rItem = poolItems[i];
            // An IPoolItemHandler on the same GameObject, if present, can veto single items before
            // they are registered.
            if (itemHandler != null && !itemHandler.AllowItemHandler(rItem))
                continue;
            UResourceManager.AddPoolItem(rItem);
        }
        // From now on this field is the manager's own list. GetInspectorPoolItems returns items
        // registered from anywhere, and AddInspectorPoolItem registers items directly.
        poolItems = UResourceManager.poolItems;
    }
   
}
