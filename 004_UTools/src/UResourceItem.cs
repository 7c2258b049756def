/*
 * Serializable preload entry: key and group, a prefab or its path, and the count and loadedCount
 * fields.
 */
using UnityEngine;

/// <summary>
/// 预加载项
/// </summary>
[System.Serializable]
public class UResourceItem
{
    public string groupName;
    public string key;
    public string prefabPath;
    public int count;
    public int loadedCount;
    public GameObject prefab;
    public bool dynamicInstantiate;
}
