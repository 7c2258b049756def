/*
 * Analytics event with no data; the type alone is the signal.
 */
namespace Zaltanix.Core.Analytics {
    public class LoginEvent : IEvent {
    }
}
