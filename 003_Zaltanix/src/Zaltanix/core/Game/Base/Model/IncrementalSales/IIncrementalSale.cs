/*
 * An incremental sale model, filled from IncrementalSaleDynamicModel by AssociateWith.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    public interface IIncrementalSale : IModel
    {
        void AssociateWith(IncrementalSaleDynamicModel data);
    }
}
