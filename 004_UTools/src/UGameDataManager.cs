/*
 * Static game-data store keyed by int: keys below 1000 live in Items_Full and persist, while keys
 * of 1000 and above live in Items_Gaming, which OnStartGame clears. Writes create the item on
 * demand and then call CheckEvent, which raises a shared data-changed event through
 * UGameEventDispatcher when any listener registered that key, and logs the key if it is watched.
 * The plain getters return -1, -1.0f or an empty string for a missing key and create nothing; the
 * indexed getters create the parent item. Indexed writes also apply the same number to the parent
 * item.
 */
using System;
using System.Collections.Generic;


public class UGameDataManager
{

    //general key def :  >=1000 数据会在游戏重开的时候被清空， <1000 不会被清零
    public static class GameDataKeys
    {
        public const int FLAG_NOT_CLEAR_GAMING = 1000;
    }

    private static Dictionary<int, UGameDataItem> Items_Gaming = new Dictionary<int, UGameDataItem>();
    private static Dictionary<int, UGameDataItem> Items_Full = new Dictionary<int, UGameDataItem>();

    /// <summary>
    /// One event object is reused for every change, so its dataId holds only the key of the
    /// dispatch in progress.
    /// </summary>
    private static UGameDataChanedEvent mDataChangedEvt = new UGameDataChanedEvent(-1);
    /// <summary>
    /// Holds one entry per addListener call, so a key registered twice stays listed after one
    /// removal.
    /// </summary>
    private static List<int> listenerDataChanged = new List<int>();
    private static List<int> printWhenChanged = new List<int>();
    public static void PrintMsgWhenDataChanged(int dataId)
    {
        if (!printWhenChanged.Contains(dataId))
        {
            printWhenChanged.Add(dataId);
        }
    }


    /// <summary>
    /// add listener to game data change listener
    /// </summary>
    /// <param name="dataId"></param>
    /// <param name="evt"></param>
    public static void addListener(int dataId, OnEvent evt)
    {
        // Every listener shares one tag, so it receives changes for every key that has any
        // listener and has to check dataId itself.
        UGameEventDispatcher.addListener(UGameDataChanedEvent.EVENT_TAG, evt);
        listenerDataChanged.Add(dataId);
    }

    /// <summary>
    /// remove listener
    /// </summary>
    /// <param name="dataId"></param>
    /// <param name="evt"></param>
    public static void removeListener(int dataId, OnEvent evt)
    {
        UGameEventDispatcher.removeListener(UGameDataChanedEvent.EVENT_TAG, evt);
        // Removes one occurrence of dataId; events for that key continue while other registrations
        // of it remain.
        listenerDataChanged.Remove(dataId);
    }


    /// <summary>
    /// call when start one game, will clear all data with keys from 1000 up
    /// </summary>
    public static void OnStartGame()
    {
        // Only keys of 1000 and above are dropped; Items_Full is left untouched.
        Items_Gaming.Clear();
    }

    public static void setVal(int key, int val)
    {
        GetData(key, true).setVal(val);
        CheckEvent(key);
    }

    public static void addVal(int key, int val)
    {
        GetData(key, true).addVal(val);

        CheckEvent(key);
    }

    public static void setVal(int key, float val)
    {
        GetData(key, true).setVal(val);
        CheckEvent(key);
    }

    public static void addVal(int key, float val)
    {
        GetData(key, true).addVal(val);
        CheckEvent(key);
    }

    public static void setVal(int key, string val)
    {
        GetData(key, true).setVal(val);
        CheckEvent(key);
    }

    // ====================  read
    public static int getVali(int key)
    {
        // No autoAdd, so reading a missing key creates no item.
        UGameDataItem item = GetData(key);
        if (item == null)
        {
            return -1;
        }
        return item.getVali();
    }

    public static float getValf(int key)
    {
        UGameDataItem item = GetData(key);
        if (item == null)
        {
            return -1.0f;
        }
        return item.getValf();
    }

    public static string getValstr(int key)
    {
        UGameDataItem item = GetData(key);
        if (item == null)
        {
            return "";
        }
        return item.getValstr();
    }

    /// <summary>
    /// private function
    /// </summary>
    /// <param name="dataId"></param>
    private static void CheckEvent(int dataId)
    {
        // Dispatches only when some listener registered this key, and then all listeners on the
        // shared tag are called.
        if (listenerDataChanged.Contains(dataId))
        {
            mDataChangedEvt.dataId = dataId;
            UGameEventDispatcher.dispatcherEvent(null, mDataChangedEvt);
        }

        if (printWhenChanged.Contains(dataId))
        {
            UnityEngine.Debug.Log(dataId + " 数据发生了变化！");
        }
    }

    private static UGameDataItem GetData(int dataId, bool autoAdd = false)
    {
        UGameDataItem item = null;
        // Key 999 goes to Items_Full and survives OnStartGame; key 1000 goes to Items_Gaming and
        // is cleared by it.
        if (dataId < GameDataKeys.FLAG_NOT_CLEAR_GAMING)
        {
            Items_Full.TryGetValue(dataId, out item);
            if (item == null && autoAdd)
            {
                item = new UGameDataItem();
                Items_Full[dataId] = item;
            }
        }
        else
        {
            Items_Gaming.TryGetValue(dataId, out item);
            if (item == null && autoAdd)
            {
                item = new UGameDataItem();
                Items_Gaming[dataId] = item;
            }
        }
        return item;
    }

    /// <summary> /////////////////////////// 读取 写入 操作 list item 数据  /////////////////////////// </summary>

    public static void setVal(int type, int index, int num)
    {
        // With index 2 on an empty child list, three children are appended and child 2 is set to
        // num; the parent is then set to num and its change event raised. A negative index skips
        // the list and sets only the parent.
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {
            if (item.list.Count <= index)
            {
                for (int i = item.list.Count; i <= index; i++)
                {
                    item.list.Add(new UGameDataItem());
                }
            }
            item.list[index].setVal(num);
        }
        setVal(type, num);
    }
    public static void addVal(int type, int index, int num)
    {
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {
            if (item.list.Count <= index)
            {
                for (int i = item.list.Count; i <= index; i++)
                {
                    item.list.Add(new UGameDataItem());
                }
            }
            item.list[index].addVal(num);
        }
        // The parent also gets num added, so it accumulates the increments made at every index.
        addVal(type, num);
    }
    public static int getVali(int type, int index)
    {
        // Unlike getVali(key), this creates the parent if it is missing, and a child beyond the
        // list reads 0 rather than -1.
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {

            if (item.list.Count <= index)
                return 0;
            return item.list[index].getVali();
        }
        else
            return item.getVali();
    }
    public static void setVal(int type, int index, float num)
    {
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {
            if (item.list.Count <= index)
            {
                for (int i = item.list.Count; i <= index; i++)
                {
                    item.list.Add(new UGameDataItem());
                }
            }
            item.list[index].setVal(num);
        }
        setVal(type, num);
    }
    public static void addVal(int type, int index, float num)
    {
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {
            if (item.list.Count <= index)
            {
                for (int i = item.list.Count; i <= index; i++)
                {
                    item.list.Add(new UGameDataItem());
                }
            }
            item.list[index].addVal(num);
        }
        addVal(type, num);
    }
    /// <summary>
    /// Behaves like the int version: the parent is created if missing, and a missing child reads 0.
    /// </summary>
    public static float getValf(int type, int index)
    {
        UGameDataItem item = GetData(type, true);
        if (index >= 0)
        {
            if (item.list.Count <= index)
                return 0;
            return item.list[index].getValf();
        }
        else
            return item.getValf();
    }

}
