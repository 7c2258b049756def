/*
 * Runs each friends action as one server call, made by an injected factory. Invite, Accept, Remove
 * and Cancel each create a call, set the friend's id on it and start it, passing ok and fail
 * through unchanged. Refresh is the only action that changes this object: it stores the friend
 * lists from the server's answer. Nothing here tracks pending calls, so a caller learns the
 * outcome only through the callbacks.
 */
using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.friends;
using zaltanix.coreserver.friends;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// The player's friends, kept on the server: each action is one call, whose answer goes to ok
    /// or fail.
    /// </summary>
    public class FriendsSystem
    {
        /// <summary>
        /// Each action asks its own factory for a new call object per request, and no call is kept
        /// in a field.
        /// </summary>
        [Inject] private CallInvite.Factory _callInviteFactory;
        [Inject] private CallAccept.Factory _callAcceptFactory;
        [Inject] private CallRemove.Factory _callRemoveFactory;
        [Inject] private CallCancel.Factory _callCancelFactory;
        [Inject] private CallRefresh.Factory _callRefreshFactory;

        /// <summary>
        /// Friends and SuggestedFriends are null until a Refresh succeeds, and each later success
        /// replaces both. A failed Refresh leaves the previous values.
        /// </summary>
        public FriendModel Friends { get; private set; }
        public SuggestedFriendsModel SuggestedFriends { get; private set; }

        public void Invite(string idFriend, Action<CallBase> ok, Action<CallBase> fail)
        {
            CallInvite call = _callInviteFactory.Create();
            call.idFriend = idFriend;
            call.Call(ok, fail);
        }

        public void Accept(string idFriend, Action<CallBase> ok, Action<CallBase> fail)
        {
            CallAccept call = _callAcceptFactory.Create();
            call.idFriend = idFriend;
            call.Call(ok, fail);
        }

        public void Remove(string idFriend, Action<CallBase> ok, Action<CallBase> fail)
        {
            CallRemove call = _callRemoveFactory.Create();
            call.idFriend = idFriend;
            call.Call(ok, fail);
        }

        public void Cancel(string idFriend, Action<CallBase> ok, Action<CallBase> fail)
        {
            CallCancel call = _callCancelFactory.Create();
            call.idFriend = idFriend;
            call.Call(ok, fail);
        }

        /// <summary>
        /// Friends and SuggestedFriends take the server's answer before ok is called.
        /// </summary>
        public void Refresh(Action<CallBase> ok, Action<CallBase> fail)
        {
            CallRefresh call = _callRefreshFactory.Create();
            // The lambda reads the lists from the call it captured, the same object that made the
            // request. The null check lets ok be omitted, but fail is handed on as given.
            call.Call(reply =>
            {
                Friends = call.friends;
                SuggestedFriends = call.suggested_friends;
                if (ok != null)
                {
                    ok(reply);
                }
            }, fail);
        }
    }
}
