/*
 * A chest call, sending id and time and reading prizes, whose command on injection is
 * "/Chests/FinishOpenInstantly".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallFinishOpenInstantly : CallChest
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chests/FinishOpenInstantly";
        }

        public class Factory : CallCreator<CallFinishOpenInstantly>
        {
        }
    }
}
