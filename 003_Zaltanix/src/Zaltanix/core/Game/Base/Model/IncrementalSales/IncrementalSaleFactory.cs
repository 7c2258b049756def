/*
 * Zenject factory producing IIncrementalSale instances from the container's binding.
 */
namespace Zaltanix.Core.Game.Base.Model.IncrementalSales
{
    using Zenject;

    public class IncrementalSaleFactory : Factory<IIncrementalSale>
    {
    }
}
