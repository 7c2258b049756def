/*
 * A building call whose command, set when Zenject injects it, is "/Buildings/Produce".
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallProduce : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/Produce";
        }

        public class Factory : CallCreator<CallProduce>
        {
        }
    }
}
