namespace Zaltanix.Core.Analytics
{
    public interface IAnalyticsProvider
    {
        bool SendEvent(IEvent analyticsEvent);
    }
}
