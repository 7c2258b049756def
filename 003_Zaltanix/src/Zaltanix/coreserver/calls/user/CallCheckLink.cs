/*
 * A session-bound call with command "/User/CheckLink", set on injection; the id setter hands its
 * value to AddParameter under "id".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallCheckLink : CallSessionBinded
    {
        [JsonIgnore]
        public string id
        {
            set { AddParameter("id", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/User/CheckLink";
        }

        public class Factory : CallCreator<CallCheckLink>
        {
        }
    }
}
