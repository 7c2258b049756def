/*
 * A session-bound call whose command, set when Zenject injects it, is "/InBox/Delete".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxDelete : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InBox/Delete";
        }

        public class Factory : CallCreator<CallInBoxDelete>
        {
        }
    }
}
