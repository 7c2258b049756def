/*
 * A building call whose command, set when Zenject injects it, is "/Buildings/LevelUpInstantly",
 * with no fields of its own.
 */
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallLevelUpInstantly : CallBuilding
    {
        [Inject]
        public void OnInject()
        {
            command = "/Buildings/LevelUpInstantly";
        }

        public class Factory : CallCreator<CallLevelUpInstantly>
        {
        }
    }
}
