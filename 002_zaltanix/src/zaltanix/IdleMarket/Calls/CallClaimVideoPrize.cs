/*
 * Session-bound server call whose command, set when Zenject injects it, is "/Video/ClaimPrize".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallClaimVideoPrize : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Video/ClaimPrize";
        }
    }
}
