/*
 * Empty marker interface; it declares no members.
 */
namespace Zaltanix.IdleMarket.Behaviours
{
    public interface IMovable
    {
    }
}
