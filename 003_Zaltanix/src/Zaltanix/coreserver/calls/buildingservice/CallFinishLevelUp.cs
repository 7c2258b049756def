/*
 * Building call for /Buildings/FinishLevelUp, sent with the session and whatever id and time were
 * set.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallFinishLevelUp : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/FinishLevelUp";
        }

        public class Factory : CallCreator<CallFinishLevelUp>
        {
        }
    }
}
