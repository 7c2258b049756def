/*
 * A session-bound gacha call with command "/Gacha/SpinLaunch"; the spin setter hands its value to
 * AddParameter under "spin", and prizes is filled when the answer is read into the call.
 */
using Newtonsoft.Json;
using zaltanix.corebase;
using Zenject;

namespace zaltanix.coreserver.calls.gachas
{
    public class CallSpinLaunch : CallSessionBinded
    {
        public GachaPrizesModel[] prizes;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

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
