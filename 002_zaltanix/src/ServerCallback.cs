/*
 * Grants items for purchase orders that GMGSDK reports as missed. The object survives scene loads
 * and subscribes to the SDK event in Awake. Each event's JSON object is walked by a coroutine
 * after a 3-second wait, and every key/value pair becomes one AddPay call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerCallback : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        GMGSDK.OnGMGMissOrderEvent += MissionOrders;
        DortanorLog.Log("ServerCallback Awake");
    }

    private void MissionOrders(string obj)
    {
        DortanorLog.Log("补单 Str: ", obj);
        // A null or empty payload is only logged; the payload must otherwise be a JSON object to
        // be cast to a dictionary.
        if (string.IsNullOrEmpty(obj))
        {
            return;
        }

        var dic =(Dictionary<string,object>)MiniJSON.Json.Deserialize(obj);
        var enm = dic.GetEnumerator();
        StartCoroutine(DelayAddPay(enm));
    }

    IEnumerator DelayAddPay(Dictionary<string, object>.Enumerator en)
    {
        yield return new WaitForSeconds(3);
        while (en.MoveNext())
        {
            // The key becomes the item id through int.Parse, and the value becomes the count
            // through Convert.ToInt32, which accepts the numeric types the parser returns.
            AddPay(int.Parse(en.Current.Key), Convert.ToInt32(en.Current.Value));
        }
    }

    void OnApplicationFocus(bool focus)
    {
    }

    /// <summary>
    /// Ids 1 to 6 multiply the count by the pack size; for example, id 2 with count 3 adds 1,500
    /// diamonds. Ids 7 and 8 set their counter to 1, so repeated orders do not stack. Other ids are
    /// only logged.
    /// </summary>
    private void AddPay(int id, int num)
    {
        DortanorLog.Log("补单 Item: ", id, num);

        switch (id)
        {
            case 1: //小钻石包 80
                AddDiamond(num * 80);
                break;

            case 2: //中钻石包 500
                AddDiamond(num * 500);
                break;

            case 3: //大钻石包 1200
                AddDiamond(num * 1200);
                break;

            case 4: //1包 2500
                AddDiamond(num * 2500);
                break;

            case 5:
                AddDiamond(num * 6500);
                break;

            case 6:
                AddDiamond(num * 14000);
                break;

            case 7: //广告去除 18
                DataManager.SetCount(3, 1);
                break;

            case 8: //广告去除 18
                DataManager.SetCount(5, 1);
                break;
        }
    }

    private void AddDiamond(int num)
    {
        DataManager.AddCount(1, num);
    }
}
