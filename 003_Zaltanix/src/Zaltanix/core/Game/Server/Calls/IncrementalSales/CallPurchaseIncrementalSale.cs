/*
 * Session-bound server call for /IncrementalSales/Purchase; its command is set during injection,
 * once its nested Factory has created it.
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Core.Game.Server.Calls.IncrementalSales
{
    public class CallPurchaseIncrementalSale : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/IncrementalSales/Purchase";
        }

        public class Factory : CallCreator<CallPurchaseIncrementalSale>
        {
        }
    }
}
