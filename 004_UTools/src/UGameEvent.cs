/*
 * Base event carrying the string tag that the dispatcher uses to select listeners.
 */
using UnityEngine;
public class UGameEvent
{
    public string _TAG;

    public UGameEvent(string tag)
    {
        _TAG = tag;
    }
}
