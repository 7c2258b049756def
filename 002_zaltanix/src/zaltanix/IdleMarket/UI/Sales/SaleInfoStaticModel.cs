/*
 * Plain data holder with public fields only and no behavior.
 */
namespace Zaltanix.IdleMarket.UI.Sales
{
    public class SaleInfoStaticModel
    {
        public int popup_color;
        public string x_value;
        public int[] card_amounts;
        public int gacha_index;
        public string illustration;
    }
}
