/*
 * Building call for /Buildings/Collect, sent with the session and whatever id and time were set.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCollect : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/Collect";
        }

        public class Factory : CallCreator<CallCollect>
        {
        }
    }
}
