using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.gachas
{
    public class CallSpinLaunch : CallSessionBinded
    {
        public GachaPrizesModel[] prizes;

        [JsonIgnore]
        public string spin
        {
            set { AddParameter("spin", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Gacha/SpinLaunch";
        }

        public class Factory : CallCreator<CallSpinLaunch>
        {
        }
    }
}
