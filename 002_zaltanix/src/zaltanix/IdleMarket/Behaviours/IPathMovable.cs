/*
 * Marker interface with no members; types opt in just by implementing it.
 */
namespace Zaltanix.IdleMarket.Behaviours
{
    public interface IPathMovable
    {
    }
}
