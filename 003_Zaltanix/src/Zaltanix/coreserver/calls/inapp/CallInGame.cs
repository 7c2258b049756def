/*
 * A session-bound call with command "/InGame/Purchase", set on injection; the inGame setter hands
 * its value to AddParameter under "ingame".
 */
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    public class CallInGame : CallSessionBinded
    {
        [JsonIgnore]
        public string inGame
        {
            set { AddParameter("ingame", value); }
        }

        [Inject]
        public void OnInject()
        {
            command = "/InGame/Purchase";
        }

        public class Factory : CallCreator<CallInGame>
        {
        }
    }
}
