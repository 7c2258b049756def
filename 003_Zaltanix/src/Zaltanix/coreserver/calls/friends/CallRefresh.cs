using zaltanix.coreserver.friends;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    /// <summary>
    /// Reads back the player's friends and the players suggested as friends.
    /// </summary>
    public class CallRefresh : CallSessionBinded
    {
        public FriendModel friends;
        public SuggestedFriendsModel suggested_friends;

        [Inject]
        public void OnInject()
        {
            command = "/Friends/Refresh";
        }

        public class Factory : CallCreator<CallRefresh>
        {
        }
    }
}
