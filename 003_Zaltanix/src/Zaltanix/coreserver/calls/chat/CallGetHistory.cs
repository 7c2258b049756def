/*
 * A session-bound call whose command, set when Zenject injects it, is "/Chat/GetHistory".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chat
{
    public class CallGetHistory : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chat/GetHistory";
        }

        public class Factory : CallCreator<CallGetHistory>
        {
        }
    }
}
