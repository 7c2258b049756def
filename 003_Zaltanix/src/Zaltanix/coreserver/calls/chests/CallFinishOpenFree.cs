/*
 * A chest call, sending id and time and reading prizes, whose command on injection is
 * "/Chests/FinishOpenFree".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallFinishOpenFree : CallChest
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chests/FinishOpenFree";
        }

        public class Factory : CallCreator<CallFinishOpenFree>
        {
        }
    }
}
