/*
 * A building call whose command, set when Zenject injects it, is "/Buildings/LevelUp".
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallLevelUp : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/LevelUp";
        }

        public class Factory : CallCreator<CallLevelUp>
        {
        }
    }
}
