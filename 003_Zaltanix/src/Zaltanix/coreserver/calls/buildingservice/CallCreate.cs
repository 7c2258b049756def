using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCreate : CallSessionBinded
    {
        [JsonIgnore]
        public string StaticId
        {
            set { AddParameter("staticId", value); }
        }

        [JsonIgnore]
        public string Id
        {
            set { AddParameter("id", value); }
        }

        [JsonIgnore]
        public int Time
        {
            set { AddParameter("time", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Buildings/Create";
        }

        public class Factory : CallCreator<CallCreate>
        {
        }
    }
}
