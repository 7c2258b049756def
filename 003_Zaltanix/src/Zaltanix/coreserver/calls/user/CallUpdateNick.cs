/*
 * A session-bound call with command "/User/UpdateNick", set on injection; the nick setter hands
 * its value to AddParameter under "nick".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUpdateNick : CallSessionBinded
    {
        [JsonIgnore]
        public string nick
        {
            set { AddParameter("nick", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/User/UpdateNick";
        }

        public class Factory : CallCreator<CallUpdateNick>
        {
        }
    }
}
