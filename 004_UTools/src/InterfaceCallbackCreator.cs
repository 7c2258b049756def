/*
 * Creates a uniquely named GameObject carrying a string-callback component, so native code can
 * reach a C# callback through the returned object name.
 */
using UnityEngine;
using System;

/// <summary>
/// 用于产生对应的GameObject来接收unity native的回调
/// </summary>
public class InterfaceCallbackCreator
{
    public static string createCallback(string tag, Action<string> callback)
    {
        // A null callback creates no object and returns an empty name.
        if (callback == null)
            return "";
        string key = DateTime.Now.Ticks + "";
        UTools_StringCallback sc = new GameObject(tag + "_Result_Callback_" + key).AddComponent<UTools_StringCallback>();
        sc.callback = cb;
        return sc.name;
        void cb(String result)
        {
            callback(result);
        }
    }

}
