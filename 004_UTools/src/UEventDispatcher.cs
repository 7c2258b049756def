/*
 * Static event bus keyed by string tag: listeners register per tag, and a dispatch calls each
 * listener of the event's tag in registration order. All members take the same lock, which is
 * reentrant, so a listener running on the dispatching thread can still add or remove listeners.
 * Changes made while a dispatch runs are queued and applied after the loop, adds before removes,
 * so the list being iterated is not changed mid-loop.
 */
using System;
using System.Collections.Generic;
public delegate void UEvent(object data);
//事件处理
public delegate void OnEvent(object sender, UGameEvent evt);
public class UGameEventDispatcher
{
    /// <summary>
    /// Maps each tag to its listener list; a list can become empty, but its key stays.
    /// </summary>
    private static Dictionary<string, List<OnEvent>> events = new Dictionary<string, List<OnEvent>>();

    private static List<KeyValuePair<string, OnEvent>> cacheRemove = new List<KeyValuePair<string, OnEvent>>();
    private static List<KeyValuePair<string, OnEvent>> cacheadd = new List<KeyValuePair<string, OnEvent>>();

    /// <summary>
    /// True only inside a dispatch; while it is set, addListener and removeListener queue their
    /// change instead of editing the lists.
    /// </summary>
    private static bool isDispatching = false;
    //锁
    private static object lockObj = new object();

    /// <summary>
    /// 派发一个事件
    /// </summary>
    /// <param name="sender">发送者</param>
    /// <param name="evt">事件</param>
    public static void dispatcherEvent(object sender, UGameEvent evt)
    {
        lock (lockObj)
        {
            if (evt == null)
            {
                return;
            }
            //是否正在派发
            isDispatching = true;
            if (events.ContainsKey(evt._TAG))
            {
                List<OnEvent> ls = events[evt._TAG];
                // count is fixed at the start, so listeners queued during this dispatch are not
                // called now; the Count check stops the loop if the list has shrunk during a
                // callback.
                int count = ls.Count;
                for (int i = 0; i < count; i++)
                {
                    if (ls.Count <= i)
                    {
                        break;
                    }
                    OnEvent e = ls[i];
                    if (e != null)
                    {
                        e(sender, evt);
                    }
                }
            }
            //删除和添加
            if (cacheadd.Count > 0)
            {
                // Queued adds skip duplicates, the same as addListener does.
                foreach (KeyValuePair<string, OnEvent> kvp in cacheadd)
                {
                    if (!events.ContainsKey(kvp.Key))
                    {
                        events[kvp.Key] = new List<OnEvent>();
                    }
                    if (!events[kvp.Key].Contains(kvp.Value))
                    {
                        events[kvp.Key].Add(kvp.Value);
                    }
                }
                cacheadd.Clear();
            }
            // Removes run after adds, so an add and a remove of the same pair queued in one
            // dispatch leave the listener removed.
            if (cacheRemove.Count > 0)
            {
                foreach (KeyValuePair<string, OnEvent> kvp in cacheRemove)
                {
                    if (events.ContainsKey(kvp.Key))
                        events[kvp.Key].Remove(kvp.Value);
                }
                cacheRemove.Clear();
            }
            //是否正在派发
            isDispatching = false;
        }
    }

    /// <summary>
    /// 添加一个事件监听
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="evt"></param>
    public static void addListener(string tag, OnEvent evt)
    {
        lock (lockObj)
        {
            // Reached when a listener on the dispatching thread calls in; other threads wait on
            // the lock until the dispatch ends.
            if (isDispatching)
            {
                cacheadd.Add(new KeyValuePair<string, OnEvent>(tag, evt));
            }
            else
            {
                if (!events.ContainsKey(tag))
                {
                    events.Add(tag, new List<OnEvent>());
                }
                // A delegate already registered for the tag, by delegate equality, is not added a
                // second time.
                if (!events[tag].Contains(evt))
                {
                    events[tag].Add(evt);
                }
            }
        }
    }
    /// <summary>
    /// 移除一个事件监听
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="evt"></param>
    public static void removeListener(string tag, OnEvent evt)
    {
        lock (lockObj)
        {
            if (isDispatching)
            {
                // A queued removal of a listener that is not registered does nothing when it is
                // applied.
                cacheRemove.Add(new KeyValuePair<string, OnEvent>(tag, evt));
            }
            else
            {
                if (events.ContainsKey(tag))
                {
                    if (events[tag].Contains(evt))
                    {
                        events[tag].Remove(evt);
                    }
                }
            }
        }
    }

}
