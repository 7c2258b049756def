using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
    public interface ISale : IModel
    {
        string Id { get; set; }
        SaleDynamicModel Data { get; }
        string InAppId { get; }
        zaltanix.corebase.InAppStaticModel InApp { get; set; }
        int StartTime { get; }
        int EndTime { get; }
        float Price { get; }
        void AssociateWith(SaleDynamicModel data);
        bool IsWarehouseFilled(string resourceName);
    }
}
