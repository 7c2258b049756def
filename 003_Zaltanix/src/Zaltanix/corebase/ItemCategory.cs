namespace zaltanix.corebase
{
    /// <summary>
    /// Categories an item belongs to and an inventory slot accepts; ALL accepts any item.
    /// </summary>
    public enum ItemCategory
    {
        NONE,
        ALL
    }
}
