using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.buildingservice
{
    /// <summary>
    /// A building operation: the building's id and the game's time, with the session.
    /// </summary>
    public class CallBuilding : CallSessionBinded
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
    }
}
