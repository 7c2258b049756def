/*
 * A session-bound call with command "/User/UpdateToken", set on injection; the token setter hands
 * its value to AddParameter under "token".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserUpdateToken : CallSessionBinded
    {
        [JsonIgnore]
        public string token
        {
            set { AddParameter("token", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/User/UpdateToken";
        }

        public class Factory : CallCreator<CallUserUpdateToken>
        {
        }
    }
}
