/*
 * Session-bound server call for /IncrementalSales/Refresh; its command is set during injection,
 * once its nested Factory has created it.
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.IncrementalSales
{
    public class CallRefreshIncrementalSales : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/IncrementalSales/Refresh";
        }

        public class Factory : CallCreator<CallRefreshIncrementalSales>
        {
        }
    }
}
