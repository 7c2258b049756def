/*
 * Session-bound server call whose command is /Sales/Refresh, set during injection; create it
 * through its nested Factory.
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.InApp.Sales
{
    public class CallRefreshSales : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/Sales/Refresh";
        }

        public class Factory : CallCreator<CallRefreshSales>
        {
        }
    }
}
