/*
 * Building call for /Buildings/FinishLevelUpInstantly, sent with the session and whatever id and
 * time were set.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallFinishLevelUpInstantly : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/FinishLevelUpInstantly";
        }

        public class Factory : CallCreator<CallFinishLevelUpInstantly>
        {
        }
    }
}
