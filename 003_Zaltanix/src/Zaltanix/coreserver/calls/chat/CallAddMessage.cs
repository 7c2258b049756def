/*
 * A session-bound call whose command, set when Zenject injects it, is "/Chat/AddMessage".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chat
{
    public class CallAddMessage : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chat/AddMessage";
        }

        public class Factory : CallCreator<CallAddMessage>
        {
        }
    }
}
