/*
 * Session-bound server call whose command, set during injection, is /ItemService/CraftItem.
 */
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallCraftItem : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/ItemService/CraftItem";
        }
    }
}
