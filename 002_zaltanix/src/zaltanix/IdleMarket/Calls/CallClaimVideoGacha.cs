/*
 * Session-bound server call whose command, set when Zenject injects it, is "/Video/ClaimGacha".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallClaimVideoGacha : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Video/ClaimGacha";
        }
    }
}
