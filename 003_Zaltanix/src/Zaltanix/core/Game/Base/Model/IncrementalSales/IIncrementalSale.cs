using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public interface IIncrementalSale : IModel
    {
        string Id { get; set; }
        IncrementalSaleDynamicModel Data { get; }
        string Prize { get; }
        string Type { get; }
        int Amount { get; }
        int Limit { get; }
        string Resource { get; }
        int BasePrice { get; }
        int Multiplier { get; }
        int TimesPurchased { get; }
        int EndTime { get; }
        void AssociateWith(IncrementalSaleDynamicModel data);
    }
}
