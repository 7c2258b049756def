/*
 * Building call for /Buildings/CancelLevelUp, sent with the session and whatever id and time were
 * set.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCancelLevelUp : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/CancelLevelUp";
        }

        public class Factory : CallCreator<CallCancelLevelUp>
        {
        }
    }
}
