using zaltanix.coreserver.calls.gachas;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallFinishOpen : CallSessionBinded
    {
        public GachaPrizesModel[] prizes;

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
            command = "/Chests/FinishOpen";
        }

        public class Factory : CallCreator<CallFinishOpen>
        {
        }
    }
}
