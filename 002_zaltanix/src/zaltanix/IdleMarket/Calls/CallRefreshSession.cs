/*
 * Session-bound server call whose command, set when Zenject injects it, is "/User/RefreshSession".
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallRefreshSession : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/User/RefreshSession";
        }
    }
}
