/*
 * A chest call, sending id and time and reading prizes, whose command on injection is
 * "/Chests/FinishOpen".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallFinishOpen : CallChest
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chests/FinishOpen";
        }

        public class Factory : CallCreator<CallFinishOpen>
        {
        }
    }
}
