/*
 * Zenject factory producing ISale instances from the container's binding for that contract.
 */
namespace Zaltanix.Core.Game.Base.Model.Sales
{
    using Zenject;

    public class SaleFactory : Factory<ISale>
    {
    }
}
