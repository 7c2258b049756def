/*
 * Marker for analytics events; it declares no members.
 */
namespace Zaltanix.Core.Analytics
{
    public interface IEvent
    {
    }
}
