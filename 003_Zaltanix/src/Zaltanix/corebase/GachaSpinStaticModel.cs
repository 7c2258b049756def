namespace zaltanix.corebase
{
    /// <summary>
    /// A gacha spin the shop sells: its price, the prizes shown by rarity and its machine.
    /// </summary>
    public class GachaSpinStaticModel
    {
        public string id;
        public bool active;
        public int amount;
        public int[] amount_by_rarity;
        public int visual_index;
    }
}
