/*
 * Declares no members, so implementing it adds no behavior.
 */
namespace Zaltanix.Server.Engine.Events
{
    public interface IWebCallEngineEventsHandler
    {
    }
}
