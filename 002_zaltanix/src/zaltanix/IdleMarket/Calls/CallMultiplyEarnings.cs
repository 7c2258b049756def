/*
 * Session-bound server call whose command, set when Zenject injects it, is
 * "/Video/MultiplyEarnings".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallMultiplyEarnings : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Video/MultiplyEarnings";
        }
    }
}
