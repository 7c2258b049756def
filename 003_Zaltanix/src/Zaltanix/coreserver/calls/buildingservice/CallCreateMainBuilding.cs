/*
 * Session-bound call for /Buildings/CreateMainBuilding that, unlike CallBuilding, sends a time but
 * no building id.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCreateMainBuilding : CallSessionBinded
    {
        /// <summary>
        /// The int overload of AddParameter sends the time as its decimal text.
        /// </summary>
        [JsonIgnore]
        public int Time
        {
            set { AddParameter("time", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Buildings/CreateMainBuilding";
        }

        public class Factory : CallCreator<CallCreateMainBuilding>
        {
        }
    }
}
