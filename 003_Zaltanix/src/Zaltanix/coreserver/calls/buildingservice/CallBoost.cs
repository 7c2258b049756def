/*
 * Building call for /Buildings/Boost, sent with the session and whatever id and time were set.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallBoost : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/Boost";
        }

        public class Factory : CallCreator<CallBoost>
        {
        }
    }
}
