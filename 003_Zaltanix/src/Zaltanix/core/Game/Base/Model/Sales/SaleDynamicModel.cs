/*
 * Plain data for one sale: ids, start and end stamps, and a description.
 */
namespace Zaltanix.Core.Game.Base.Model.Sales
{
    public class SaleDynamicModel
    {
        public string id;
        public string in_app;
        public int start_time;
        public int end_time;
        public string sale_description;
    }
}
