namespace zaltanix.corebase
{
    /// <summary>
    /// The kind of an item; names match the template's "type" text.
    /// </summary>
    public enum ItemType
    {
        NONE
    }
}
