using UnityEngine;


/// <summary>
/// Pairs an item id with a count. Count is not range checked here.
/// </summary>
public class UInternalItem
{
    public int itemId;
    public int Count;

}
