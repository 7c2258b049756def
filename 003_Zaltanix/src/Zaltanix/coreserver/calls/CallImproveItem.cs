/*
 * Session-bound server call whose command, set during injection, is /ItemService/ImproveItem.
 */
using Zenject;

namespace zaltanix.coreserver.calls
{
    public class CallImproveItem : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/ItemService/ImproveItem";
        }
    }
}
