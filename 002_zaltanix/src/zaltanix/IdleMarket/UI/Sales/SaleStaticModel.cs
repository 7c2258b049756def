/*
 * Plain data holder for a sale: an id, an in_app string, a start and an end DateTime, and a
 * description.
 */
using System;

namespace Zaltanix.IdleMarket.UI.Sales
{
    public class SaleStaticModel
    {
        public string id;
        public string in_app;
        public DateTime date_start;
        public DateTime date_end;
        public string sale_description;
    }
}
