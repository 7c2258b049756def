/*
 * Keeps the last awakened instance in Instance; getFromServer_ logs the path, ignores param and
 * answers every request with null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 编辑器下模拟服务器
/// </summary>
public class UServerTest : MonoBehaviour
{
    public static UServerTest Instance;

    void Awake()
    {
        Instance = this;
    }

    public void getFromServer_(string path, Dictionary<string, string> param, Action<string> callback)
    {
        Debug.Log("getFromServer_: " + path);
        if (callback != null) callback(null);
    }
}
