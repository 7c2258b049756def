/*
 * Wraps an incremental sale record and exposes its fields as read-only properties, apart from Id,
 * which also writes through.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public class IncrementalSale : IIncrementalSale
    {
        public string Id
        {
            get => Data.id;
            set => Data.id = value;
        }

        public IncrementalSaleDynamicModel Data { get; private set; }

        public string Prize => Data.prize;
        public string Type => Data.type;
        public int Amount => Data.amount;
        public int Limit => Data.limit;
        public string Resource => Data.resource;
        public int BasePrice => Data.base_price;
        public int Multiplier => Data.by_purchase_multiplier;
        public int TimesPurchased => Data.times_purchased;
        public int EndTime => Data.end_time;


        /// <summary>
        /// Every property reads Data, so this must run before any of them is used, or they throw
        /// NullReferenceException.
        /// </summary>
        public virtual void AssociateWith(IncrementalSaleDynamicModel data)
        {
            Data = data;
        }
    }
}
