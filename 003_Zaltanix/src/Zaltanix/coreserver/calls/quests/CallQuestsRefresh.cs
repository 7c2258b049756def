/*
 * A session-bound call whose command, set when Zenject injects it, is "/Quests/Refresh".
 */
using Zenject;

namespace zaltanix.coreserver.calls.quests
{
    public class CallQuestsRefresh : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Quests/Refresh";
        }

        public class Factory : CallCreator<CallQuestsRefresh>
        {
        }
    }
}
