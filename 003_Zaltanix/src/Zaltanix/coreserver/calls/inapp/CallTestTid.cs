/*
 * A session-bound call with command "/InApp/TestTid"; the tid setter hands its value to
 * AddParameter under "tid", and the answer's "v" fills the bool v.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallTestTid : CallSessionBinded
    {
        public bool v;

        [JsonIgnore]
        public string tid
        {
            set { AddParameter("tid", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/InApp/TestTid";
        }

        public class Factory : CallCreator<CallTestTid>
        {
        }
    }
}
