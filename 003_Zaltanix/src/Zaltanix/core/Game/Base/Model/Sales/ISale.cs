/*
 * A sale model tied to an in-app product, filled from SaleDynamicModel by AssociateWith.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Sales
{
    public interface ISale : IModel
    {
        string InAppId { get; }
        zaltanix.corebase.InAppStaticModel InApp { get; set; }
        void AssociateWith(SaleDynamicModel data);
    }
}
