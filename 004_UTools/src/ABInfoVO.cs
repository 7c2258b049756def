/*
 * Record for one bundle; bundle holds the loaded AssetBundle and dep starts as an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一个资源包：名称、序号、校验值、大小和依赖的包序号
/// </summary>
public class ABInfoVO
{
    public string name;
    public int id;
    public ulong crc;
    public uint size;
    public AssetBundle bundle;
    public List<int> dep = new List<int>();
}
