namespace Zaltanix.Server.Engine.Events
{
    public interface IWebCallEngineEventsHandler
    {
        void OnCallStarted(CallStartedEvent callEvent);

        void OnCallSuccess(CallSuccessEvent callEvent);

        void OnCallServerError(CallServerErrorEvent errorEvent);

        void OnCallClientError(CallClientErrorEvent errorEvent);
    }
}
