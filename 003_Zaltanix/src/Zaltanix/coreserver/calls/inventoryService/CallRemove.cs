/*
 * A session-bound call whose command, set on injection, is "/InventoryService/Remove".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
    public class CallRemove : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InventoryService/Remove";
        }
    }
}
