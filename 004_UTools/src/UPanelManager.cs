/*
 * Singleton that adds every tip to a list and logs it; nothing here trims the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 提示
/// </summary>
public class UPanelManager : USingletonMono<UPanelManager>
{
    public List<string> tips = new List<string>();

    public void ShowTips(string tip)
    {
        tips.Add(tip);
        Debug.Log("Tips: " + tip);
    }
}
