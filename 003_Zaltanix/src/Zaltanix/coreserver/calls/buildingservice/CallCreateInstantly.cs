/*
 * Building call for /Buildings/CreateInstantly that sends a staticId besides the inherited id and
 * time.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCreateInstantly : CallBuilding
    {
        /// <summary>
        /// The property is write-only and JsonIgnored, so the answer never sets it.
        /// </summary>
        [JsonIgnore]
        public string StaticId
        {
            set { AddParameter("staticId", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/Buildings/CreateInstantly";
        }

        public class Factory : CallCreator<CallCreateInstantly>
        {
        }
    }
}
