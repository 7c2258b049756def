/*
 * A session-bound call whose command, set when Zenject injects it, is "/User/FillWarehouse".
 */
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserFillWarehouse : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/User/FillWarehouse";
        }

        public class Factory : CallCreator<CallUserFillWarehouse>
        {
        }
    }
}
