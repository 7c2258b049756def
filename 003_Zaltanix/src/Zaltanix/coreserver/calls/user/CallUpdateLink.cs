/*
 * A session-bound call with command "/User/UpdateLink", set on injection; idUser goes to
 * AddParameter as "id_user", id as "id", and socialNetwork as "social_network".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUpdateLink : CallSessionBinded
    {
        [JsonIgnore]
        public string idUser
        {
            set { AddParameter("id_user", value); }
        }

        [JsonIgnore]
        public string id
        {
            set { AddParameter("id", value); }
        }

        [JsonIgnore]
        public string socialNetwork
        {
            set { AddParameter("social_network", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/User/UpdateLink";
        }

        public class Factory : CallCreator<CallUpdateLink>
        {
        }
    }
}
