/*
 * A session-bound call whose command, set on injection, is "/Friends/Cancel"; the idFriend setter
 * hands the friend's id to AddParameter under "id_friend".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallCancel : CallSessionBinded
    {
        [JsonIgnore]
        public string idFriend
        {
            set { AddParameter("id_friend", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Friends/Cancel";
        }

        public class Factory : CallCreator<CallCancel>
        {
        }
    }
}
