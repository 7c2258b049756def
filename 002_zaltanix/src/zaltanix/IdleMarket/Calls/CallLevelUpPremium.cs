/*
 * Session-bound server call whose command, set when Zenject injects it, is "/Premium/LevelUp".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallLevelUpPremium : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Premium/LevelUp";
        }
    }
}
