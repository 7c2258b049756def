/*
 * A session-bound call whose command, set on injection, is "/InventoryService/Move".
 */
using Zenject;

namespace zaltanix.coreserver.calls.inventoryService
{
    public class CallMove : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InventoryService/Move";
        }
    }
}
