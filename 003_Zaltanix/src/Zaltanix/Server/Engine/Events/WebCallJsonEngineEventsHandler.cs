/*
 * Turns web call lifecycle messages from a global message bus into analytics events. Initialize
 * subscribes four private handlers by event type, and Dispose removes the same four. Each private
 * handler casts the event, drops anything of another type, and routes it to a public reporting
 * method. Server errors split into connection errors and other codes. Client errors split by reply
 * content into empty, HTML and other. Most reporting methods build a design event named from the
 * call command with slashes turned into underscores, and the error paths also send an error event
 * first.
 */
using System.Collections.Generic;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.json;
using Zenject;

namespace Zaltanix.Server.Engine.Events
{
    /// <summary>
    /// Published when a call begins. It carries only the call, whose parameters are serialized for
    /// analytics.
    /// </summary>
    public class CallStartedEvent : IMessageBusEvent
    {
        public zaltanix.coreserver.calls.CallBase Call { get; private set; }

        public CallStartedEvent(zaltanix.coreserver.calls.CallBase call)
        {
            this.Call = call;
        }
    }

    /// <summary>
    /// Published when a call succeeds. The reply defaults to an empty string when none is given.
    /// </summary>
    public class CallSuccessEvent : IMessageBusEvent
    {
        public zaltanix.coreserver.calls.CallBase Call { get; private set; }
        public string Reply { get; private set; }

        public CallSuccessEvent(zaltanix.coreserver.calls.CallBase call, string reply = "")
        {
            this.Call = call;
            this.Reply = reply;
        }
    }
    
    /// <summary>
    /// Holds no mutable state. All four dependencies come from the constructor and are only read
    /// afterwards.
    /// </summary>
    public class WebCallJsonEngineEventsHandler : IWebCallEngineEventsHandler, IInitializable, System.IDisposable
    {
        private readonly IMessageBusGlobalSubscriber _messageBus;
        private readonly IAnalyticsProvider _analyticsProvider;
        private readonly IJsonSystem _jsonSystem;
        /// <summary>
        /// Used only for server error codes that are not in the skip list.
        /// </summary>
        private readonly IAssertionSystem _assertion;

        public WebCallJsonEngineEventsHandler(IMessageBusGlobalSubscriber messageBus, IAnalyticsProvider analyticsProvider, IJsonSystem jsonSystem, IAssertionSystem assertionSystem)
        {
            _messageBus = messageBus;
            _analyticsProvider = analyticsProvider;
            _jsonSystem = jsonSystem;
            _assertion = assertionSystem;
        }

        public void Initialize()
        {
            // Dispose must pass these same handler methods for each event type so the
            // subscriptions can be removed.
            _messageBus.SubscribeToGlobalBus<CallStartedEvent>(OnCallStatedEvent);
            _messageBus.SubscribeToGlobalBus<CallSuccessEvent>(OnCallSuccessEvent);
            _messageBus.SubscribeToGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
            _messageBus.SubscribeToGlobalBus<CallClientErrorEvent>(OnClientErrorEvent);
        }

        public void Dispose()
        {
            _messageBus.UnSubscribeFromGlobalBus<CallStartedEvent>(OnCallStatedEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallSuccessEvent>(OnCallSuccessEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallServerErrorEvent>(OnServerErrorEvent);
            _messageBus.UnSubscribeFromGlobalBus<CallClientErrorEvent>(OnClientErrorEvent);        
        }

        public void OnCallStarted(CallStartedEvent callEvent)
        {
            // The serialized call parameters become the "Sent" value of the design event.
            var data = _jsonSystem.SerializeObject(callEvent.Call.callParameters);
            var parameters = new Dictionary<string, string>
            {
                { "Sent", data }
            };

            var categories = new[]
            {
                "Server", "Calls", "Started"
            };

            // Example: "/user/login" becomes "_USER_LOGIN", and dropping the leading underscore
            // gives "USER_LOGIN". The command must be non-empty, or indexing position 0 throws.
            var commandTrimmed = callEvent.Call.command.Replace("/", "_").ToUpper();
            if (commandTrimmed[0] == '_')
            {
                commandTrimmed = commandTrimmed.Substring(1);
            }
            var designEvent = new DesignEvent(commandTrimmed, parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Sends the reply text under "Received". Unlike the start event, the call's parameters are
        /// not included.
        /// </summary>
        public void OnCallSuccess(CallSuccessEvent callEvent)
        {
            var parameters = new Dictionary<string, string>
            {
                { "Received", callEvent.Reply }
            };

            var categories = new[]
            {
                "Server", "Calls", "Success"
            };

            var commandTrimmed = callEvent.Call.command.Replace("/", "_").ToUpper();
            if (commandTrimmed[0] == '_')
            {
                commandTrimmed = commandTrimmed.Substring(1);
            }
            var designEvent = new DesignEvent(commandTrimmed, parameters, categories);

            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Reached when the reply is non-empty and contains no HTML marker. It sends a critical
        /// error event, then a design event under "Client Critical Failure".
        /// </summary>
        public void OnCallClientError(CallClientErrorEvent errorEvent)
        {
            var errorDescription = "Client failed to process reply for call " + errorEvent.Call.command +
                                   ".\nException:" + errorEvent.Exception.Message + "\nStack Trace:\n" +
                                   errorEvent.Exception.StackTrace + "\nReply:\n" + errorEvent.Reply;
            // The error event name uses the raw command, so its slashes and case are kept.
            var errorEvnt = new ErrorEvent("CLIENT_ERROR_" + errorEvent.Call.command, ErrorEvent.ESeverity.Critical,
                errorDescription);
            _analyticsProvider.SendEvent(errorEvnt);


            var parameters = new Dictionary<string, string>
            {
                { "Received", errorEvent.Reply }
            };

            var categories = new[]
            {
                "Server", "Calls", "Client Critical Failure"
            };

            var commandTrimmed = errorEvent.Call.command.Replace("/", "_").ToUpper();
            if (commandTrimmed[0] == '_')
            {
                commandTrimmed = commandTrimmed.Substring(1);
            }
            var designEvent = new DesignEvent(commandTrimmed, parameters, categories);
            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Reached only for a null or empty reply and reported at debug severity.
        /// </summary>
        public void OnCallClientEmptyResponse(CallClientErrorEvent clientErrorEvent)
        {
            var errorDescription = "Client failed to process reply for call " + clientErrorEvent.Call.command +
                                   ". Empty reply received.";
            var errorEvent = new ErrorEvent("CLIENT_EMPTY_REPLY_ERROR_" + clientErrorEvent.Call.command,
                ErrorEvent.ESeverity.Debug, errorDescription);
            _analyticsProvider.SendEvent(errorEvent);

            var parameters = new Dictionary<string, string>
            {
                { "Received", clientErrorEvent.Reply }
            };

            var categories = new[]
            {
                "Server", "Calls", "Client Empty Reply"
            };

            // No trim step runs here, so a leading underscore stays. Example: "/a/b" gives "_A_B".
            var designEvent = new DesignEvent(clientErrorEvent.Call.command.Replace("/", "_").ToUpper(), parameters,
                categories);
            _analyticsProvider.SendEvent(designEvent);
        }

        /// <summary>
        /// Reached when the reply contains HTML. The reply is still sent under "Received".
        /// </summary>
        public void OnCallClientProxyError(CallClientErrorEvent errorEvent)
        {
            var errorDescription = "Client failed to connect with server to send a call due to a proxy.";
            var errorEvnt = new ErrorEvent("CLIENT_PROXY_ERROR_" + errorEvent.Call.command,
                ErrorEvent.ESeverity.Debug, errorDescription);
            _analyticsProvider.SendEvent(errorEvnt);


            var parameters = new Dictionary<string, string>
            {
                { "Received", errorEvent.Reply }
            };

            var categories = new[]
            {
                "Server", "Calls", "Client Proxy Failure"
            };

            var commandTrimmed = errorEvent.Call.command.Replace("/", "_").ToUpper();
            if (commandTrimmed[0] == '_')
            {
                commandTrimmed = commandTrimmed.Substring(1);
            }
            var designEvent = new DesignEvent(commandTrimmed, parameters, categories);
            _analyticsProvider.SendEvent(designEvent);
        }

        public void OnCallServerError(CallServerErrorEvent errorEvent)
        {
            // Codes in this list produce no assertion and no analytics. Any other code, including
            // 0, runs the default branch.
            switch (errorEvent.ErrorCode)
            {
                case 99:
                case 200:
                case 300:
                case 355:
                case 500:
                case 600:
                case 1600:
                case 1700:
                case 1900:
                case 1901:
                case 1902:
                case 20000:
                case 20100:
                case 20200:
                case 20300:
                case 20400:
                case 30100:
                    break;
                default:
                    var description = "Server call " + errorEvent.Call.command + " failed with error " +
                                      errorEvent.ErrorId + ".";
                    var commandTrimmed = errorEvent.Call.command.Replace("/", "_").ToUpper();
                    if (commandTrimmed[0] == '_')
                    {
                        commandTrimmed = commandTrimmed.Substring(1);
                    }
                    // Compares against 0, so any nonzero code in this branch fails the assertion
                    // and passes on the description. What a failure does depends on the assertion
                    // system.
                    _assertion.IsEqual(0, errorEvent.ErrorCode, description);
                    
                    var parameters = new Dictionary<string, string>
                    {
                        { "Received", errorEvent.Reply }
                    };
                    
                    // The trimmed command goes into the categories because the design event is
                    // named after the error code's string form instead.
                    var categories = new[]
                    {
                        "Server", "Calls", "Server Failure", commandTrimmed
                    };
                    var designEvent = new DesignEvent(zaltanix.ErrorCodesInverse.GetStringFromCode(errorEvent.ErrorCode,""), parameters, categories);
                    _analyticsProvider.SendEvent(designEvent);

                    break;
            }
        }

        private void OnServerErrorEvent(IMessageBusEvent messageBusEvent)
        {
            var errorEvent = messageBusEvent as CallServerErrorEvent;
            if (errorEvent != null)
            {
                // Connection errors take their own path and never reach the code list in
                // OnCallServerError.
                if (errorEvent.ErrorCode == zaltanix.ErrorCodes.ConnectionError)
                {
                    OnConnectionError(errorEvent);
                }
                else
                {
                    OnCallServerError(errorEvent);
                }
            }
        }

        private void OnConnectionError(CallServerErrorEvent serverErrorEvent)
        {
            // Only slashes are replaced, with no uppercasing and no underscore trim, so
            // "/user/login" gives "_user_login".
            var commandTrimmed = serverErrorEvent.Call.command.Replace("/", "_");
            var errorDescription = "Failed to send call " + serverErrorEvent.Call.command +
                                   " to the server due to connection problems.";
            var errorEvent = new ErrorEvent("CONNECTION_ERROR_" + commandTrimmed, ErrorEvent.ESeverity.Debug,
                errorDescription);
            _analyticsProvider.SendEvent(errorEvent);

            var categories = new[]
            {
                "Server", "Calls", "Connection Error"
            };

            // Sent with null parameters because no reply is included for a connection error.
            var designEvent = new DesignEvent(commandTrimmed, null, categories);
            _analyticsProvider.SendEvent(designEvent);
        }

        private void OnClientErrorEvent(IMessageBusEvent messageBusEvent)
        {
            var errorEvent = messageBusEvent as CallClientErrorEvent;
            if (errorEvent != null)
            {
                // Matches only "<html" or "<HTML", not mixed case. A null or empty reply is never
                // treated as HTML.
                var isHtmlResponse = !string.IsNullOrEmpty(errorEvent.Reply) && (errorEvent.Reply.Contains("<html") || errorEvent.Reply.Contains("<HTML"));
                // The empty check runs first, so a missing reply reaches the empty-reply report
                // rather than the generic failure.
                if (string.IsNullOrEmpty(errorEvent.Reply))
                {
                    OnCallClientEmptyResponse(errorEvent);
                }
                else if (isHtmlResponse)
                {
                    OnCallClientProxyError(errorEvent);
                }
                else
                {
                    OnCallClientError(errorEvent);
                }
            }
        }

        /// <summary>
        /// The cast uses "as", so an event of another type is ignored instead of throwing.
        /// </summary>
        private void OnCallStatedEvent(IMessageBusEvent messageBusEvent)
        {
            var callStartedEvent = messageBusEvent as CallStartedEvent;
            if (callStartedEvent != null)
            {
                OnCallStarted(callStartedEvent);
            }
        }

        private void OnCallSuccessEvent(IMessageBusEvent messageBusEvent)
        {
            var callSuccessEvent = messageBusEvent as CallSuccessEvent;
            if (callSuccessEvent != null)
            {
                OnCallSuccess(callSuccessEvent);
            }
        }
    }
}
