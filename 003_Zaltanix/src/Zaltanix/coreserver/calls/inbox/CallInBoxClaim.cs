/*
 * A session-bound call whose command, set when Zenject injects it, is "/InBox/Claim".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
    public class CallInBoxClaim : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InBox/Claim";
        }

        public class Factory : CallCreator<CallInBoxClaim>
        {
        }
    }
}
