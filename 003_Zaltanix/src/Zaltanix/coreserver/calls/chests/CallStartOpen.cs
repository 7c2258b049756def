/*
 * A chest call, sending id and time and reading prizes, whose command on injection is
 * "/Chests/StartOpen".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallStartOpen : CallChest
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chests/StartOpen";
        }

        public class Factory : CallCreator<CallStartOpen>
        {
        }
    }
}
