/*
 * Passes one native result string to callback and then destroys its own object, so it answers only
 * once.
 */
using System;
using UnityEngine;

/// <summary>
/// 接收原生 SendMessage 的回调
/// </summary>
public class UTools_StringCallback : MonoBehaviour
{
    public Action<string> callback;

    public void OnResult(string result)
    {
        if (callback != null) callback(result);
        Destroy(gameObject);
    }
}
