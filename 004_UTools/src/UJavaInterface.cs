/*
 * Keeps the last awakened instance in self and relays pay results to OnPayResultHandle
 * subscribers.
 */
using System;
using UnityEngine;

/// <summary>
/// 接收原生计费结果
/// </summary>
public class UJavaInterface : MonoBehaviour
{
    public static UJavaInterface self;

    /// <summary>
    /// (结果码, 计费点, 价格); 1 为成功
    /// </summary>
    public event Action<int, int, int> OnPayResultHandle;

    void Awake()
    {
        self = this;
    }

    public void handleResult(string code)
    {
        int result = 0;
        // A code that does not parse reports 0, so "ok" gives (0, -1, -1).
        int.TryParse(code, out result);
        if (OnPayResultHandle != null) OnPayResultHandle(result, -1, -1);
    }

    public void testSuccess(int chargeId)
    {
        if (OnPayResultHandle != null) OnPayResultHandle(1, chargeId, -1);
    }
}
