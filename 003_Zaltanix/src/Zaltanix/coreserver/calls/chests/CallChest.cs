using zaltanix.coreserver.calls.gachas;
using Newtonsoft.Json;

namespace zaltanix.coreserver.calls.chests
{
    /// <summary>
    /// A chest operation: the chest's id and the game's time, with the session; the answer gives
    /// the chest's prizes.
    /// </summary>
    public class CallChest : CallSessionBinded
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
    }
}
