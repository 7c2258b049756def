namespace zaltanix.corebase
{
    /// <summary>
    /// One position of an inventory and the item kept there; NullSlot stands for an empty one.
    /// </summary>
    public class Slot
    {
        public static readonly Slot NullSlot = new Slot();

        public int position;
        public string itemId;
    }
}
