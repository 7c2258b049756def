/*
 * Send queues each call in the scheduler and starts a coroutine only if none is running. The
 * coroutine drains the queue: it serializes callParameters, posts them on a worker task with an
 * X-Sign header, blocks the frame until the task ends, then continues on the next frame. A failed
 * request or an unreadable reply raises a client or server error event, a non-OK result a server
 * error event, and ResultOK two success events. Each outcome ends in Finish. The _sending flag,
 * shared by Send and the loop, keeps one loop alive so calls go out one at a time.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Kernel;
using Zaltanix.Server.Engine.Events;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.receives;
using zaltanix.json;
using zaltanix.security;
using Zenject;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Posts each call as JSON to the server of its settings, one at a time, reads the answer into
    /// the call and raises the call events on the global bus.
    /// </summary>
    public class WebCallJsonEngine : MonoBehaviour, IWebCallEngine
    {
        /// <summary>
        /// One static client, shared by every engine instance, serves every post.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        [Inject] private WebCallJsonEngineSettings _settings;
        [Inject] private IWebCallScheduler _scheduler;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private IJsonSystem _jsonSystem;
        [Inject] private ISecuritySigner _signer;

        /// <summary>
        /// True while the loop drains the queue; the loop clears it once the queue is empty.
        /// </summary>
        private bool _sending;

        public void Send(CallBase call)
        {
            // Queued before the flag check, so a call made while the loop runs is picked up by
            // that loop's next Count check.
            _scheduler.Schedule(call);
            if (!_sending)
            {
                _sending = true;
                StartCoroutine(SendScheduledCalls());
            }
        }

        /// <summary>
        /// Runs on the main thread; a callback in Terminate that calls Send only enqueues, because
        /// _sending is still true, and this same loop sends that call.
        /// </summary>
        private IEnumerator SendScheduledCalls()
        {
            while (_scheduler.Count > 0)
            {
                CallBase call = _scheduler.Next();
                _messageBus.Notify(new CallStartedEvent(call));

                // The same string is both signed and sent as the content, so the signature covers
                // exactly the posted body.
                string body = _jsonSystem.SerializeObject(call.callParameters);
                // Task.Run keeps Post's await continuations off the main thread, which WaitOne
                // blocks; started directly, they could wait on that blocked thread.
                Task<string> request = Task.Run(() => Post(call.command, body));
                // The host's frames take no time of their own, so the frame waits for the answer
                // (or the timeout), which the call reads on the next frame.
                ((IAsyncResult)request).AsyncWaitHandle.WaitOne();
                yield return null;

                // A timeout or network failure lands here and skips OnReply; a non-success HTTP
                // status does not fault the task, so its body still goes to OnReply.
                if (request.IsFaulted || request.IsCanceled)
                {
                    call.result = ErrorCodes.ResultCallError;
                    call.errorCode = ErrorCodes.ConnectionError;
                    _messageBus.Notify(new CallServerErrorEvent(call, call.errorCode, "ConnectionError", null));
                    Finish(call, false);
                    continue;
                }
                OnReply(call, request.Result);
            }
            _sending = false;
        }

        /// <summary>
        /// A callback that throws is logged, so the calls after it are still sent.
        /// </summary>
        private void Finish(CallBase call, bool ok)
        {
            try
            {
                call.Terminate(ok);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        private async Task<string> Post(string command, string body)
        {
            // One slash joins url and command whatever their ends: url "srv/api/" with command
            // "/User/Login" gives "srv/api/User/Login".
            var message = new HttpRequestMessage(HttpMethod.Post, _settings.url.TrimEnd('/') + "/" + command.TrimStart('/'));
            message.Content = new StringContent(body, Encoding.UTF8, "application/json");
            message.Headers.Add("X-Sign", _signer.Sign(body));
            // timeout is in seconds; when it expires the token cancels SendAsync and the task ends
            // cancelled or faulted.
            using (var timeout = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(_settings.timeout)))
            {
                HttpResponseMessage response = await _client.SendAsync(message, timeout.Token);
                return await response.Content.ReadAsStringAsync();
            }
        }

        private void OnReply(CallBase call, string reply)
        {
            try
            {
                // An empty body is turned into an exception so it takes the same client-error path
                // as malformed JSON.
                if (string.IsNullOrEmpty(reply))
                {
                    throw new FormatException("Empty reply");
                }
                // The result checked below is whatever value this populate leaves on the call.
                _jsonSystem.PopulateObject(reply, call);
            }
            catch (Exception exception)
            {
                call.result = ErrorCodes.ResultCallError;
                // UnexpectedException replaces any errorCode the partial populate may have set;
                // the raw reply goes with the event.
                call.errorCode = ErrorCodes.UnexpectedException;
                _messageBus.Notify(new CallClientErrorEvent(call, exception, reply));
                Finish(call, false);
                return;
            }

            if (call.result == ErrorCodes.ResultOK)
            {
                // Order: CallSuccessEvent, then OnCallBaseOk, then the call's own callback through
                // Finish with ok true.
                _messageBus.Notify(new CallSuccessEvent(call, reply));
                _messageBus.Notify(new OnCallBaseOk(call));
                Finish(call, true);
            }
            else
            {
                // The error name comes from ErrorCodesInverse, with the numeric code as text
                // passed as the fallback.
                _messageBus.Notify(new CallServerErrorEvent(call, call.errorCode, ErrorCodesInverse.GetStringFromCode(call.errorCode, call.errorCode.ToString()), reply));
                Finish(call, false);
            }
        }
    }
}
