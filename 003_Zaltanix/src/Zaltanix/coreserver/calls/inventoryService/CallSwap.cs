/*
 * A session-bound call whose command, set on injection, is "/InventoryService/Swap".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
    public class CallSwap : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InventoryService/Swap";
        }
    }
}
