/*
 * A session-bound call whose command, set when Zenject injects it, is "/InBox/Refresh".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxRefresh : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InBox/Refresh";
        }

        public class Factory : CallCreator<CallInBoxRefresh>
        {
        }
    }
}
