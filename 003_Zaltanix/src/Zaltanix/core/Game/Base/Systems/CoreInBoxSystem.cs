/*
 * Each operation builds a call from CallFactory and sends it. On success it updates the local
 * player's inbox in IGameDynamicModel, then hands the call to the caller's onOk. On failure the
 * call goes to onFail with nothing changed locally. Refresh stamps the inbox's last_refresh, while
 * Claim removes the claimed message and recounts.
 */
using System;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inbox;
using zaltanix.coreserver.controllers;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zenject;

namespace Zaltanix.Core.Game.Base.Systems
{
    /// <summary>
    /// The player's inbox: refreshes it, claims its messages through the server, and
    /// keeps the inbox of the dynamic model in step with what the server accepted.
    /// </summary>
    public class CoreInBoxSystem
    {
        [Inject]
        private CallFactory _callFactory;

        [Inject]
        private ServerTimeController _serverTimeController;

        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;

        /// <summary>
        /// last_refresh comes from the server clock, not the device clock, and is set before onOk,
        /// so the callback already sees the new stamp.
        /// </summary>
        public void Refresh(Action<CallInBoxRefresh> onOk, Action<CallInBoxRefresh> onFail)
        {
            CallInBoxRefresh call = _callFactory.Create<CallInBoxRefresh>();
            call.Call(
                ok =>
                {
                    _gameDynamicModel.GetInbox().last_refresh = _serverTimeController.GetServerTimestamp();
                    if (onOk != null)
                    {
                        onOk((CallInBoxRefresh)ok);
                    }
                },
                fail =>
                {
                    if (onFail != null)
                    {
                        onFail((CallInBoxRefresh)fail);
                    }
                });
        }

        /// <summary>
        /// The message id goes to the server as "id" and is reused on success to drop that same
        /// message locally.
        /// </summary>
        public void Claim(string messageId, Action<CallInBoxClaim> onOk, Action<CallInBoxClaim> onFail)
        {
            CallInBoxClaim call = _callFactory.Create<CallInBoxClaim>();
            call.AddParameter("id", messageId);
            call.Call(ok => OnMessageRemoved(messageId, onOk, (CallInBoxClaim)ok), fail => OnFail(onFail, (CallInBoxClaim)fail));
        }

        /// <summary>
        /// message_count is recomputed from the collection rather than decremented, so an id that
        /// was not present leaves the count unchanged: with 3 messages, claiming a present one
        /// gives 2.
        /// </summary>
        private void OnMessageRemoved<T>(string messageId, Action<T> onOk, T call)
        {
            InBoxModel inbox = _gameDynamicModel.GetInbox();
            inbox.messages.Remove(messageId);
            inbox.message_count = inbox.messages.Count;
            if (onOk != null)
            {
                onOk(call);
            }
        }

        /// <summary>
        /// With a null onFail the failure is simply dropped.
        /// </summary>
        private static void OnFail<T>(Action<T> onFail, T call)
        {
            if (onFail != null)
            {
                onFail(call);
            }
        }
    }
}
