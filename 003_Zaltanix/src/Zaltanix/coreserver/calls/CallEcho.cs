/*
 * Server call for /User/Echo that carries no session.
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallEcho : CallBase
    {
        /// <summary>
        /// JsonIgnore keeps the answer's JSON from writing here; setting voice only adds the voice
        /// parameter.
        /// </summary>
        [JsonIgnore]
        public string voice
        {
            set { AddParameter("voice", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/User/Echo";
        }

        public class Factory : CallCreator<CallEcho>
        {
        }
    }
}
