using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallLevelUpInstantly : CallSessionBinded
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
            command = "/Buildings/LevelUpInstantly";
        }

        public class Factory : CallCreator<CallLevelUpInstantly>
        {
        }
    }
}
