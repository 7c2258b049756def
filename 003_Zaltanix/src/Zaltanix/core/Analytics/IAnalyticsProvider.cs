/*
 * Analytics back end that takes a user id and sends events.
 */
namespace Zaltanix.Core.Analytics
{
    public interface IAnalyticsProvider
    {
        void Initialize();

        void SetUserId(string userId);

        bool SendEvent(IEvent analyticsEvent);
    }
}
