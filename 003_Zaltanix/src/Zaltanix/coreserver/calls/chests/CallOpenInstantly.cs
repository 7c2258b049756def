/*
 * A chest call, sending id and time and reading prizes, whose command on injection is
 * "/Chests/OpenInstantly".
 */
using Zenject;

namespace zaltanix.coreserver.calls.chests
{
    public class CallOpenInstantly : CallChest
    {
        [Inject]
        public void OnInject()
        {
            command = "/Chests/OpenInstantly";
        }

        public class Factory : CallCreator<CallOpenInstantly>
        {
        }
    }
}
