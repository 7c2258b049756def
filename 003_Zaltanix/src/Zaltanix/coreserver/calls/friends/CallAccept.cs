/*
 * A session-bound call whose command, set on injection, is "/Friends/Accept"; the idFriend setter
 * hands the friend's id to AddParameter under "id_friend".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.friends
{
    public class CallAccept : CallSessionBinded
    {
        [JsonIgnore]
        public string idFriend
        {
            set { AddParameter("id_friend", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Friends/Accept";
        }

        public class Factory : CallCreator<CallAccept>
        {
        }
    }
}
