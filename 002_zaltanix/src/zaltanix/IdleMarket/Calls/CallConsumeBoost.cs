/*
 * Session-bound server call whose command, set when Zenject injects it, is "/Boosts/Consume".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallConsumeBoost : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Boosts/Consume";
        }
    }
}
