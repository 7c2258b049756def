using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallLevelUp : CallSessionBinded
    {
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
            command = "/Buildings/LevelUp";
        }

        public class Factory : CallCreator<CallLevelUp>
        {
        }
    }
}
