/*
 * Session-bound server call whose command is "/InApp/Claim", set once Zenject injects it; its
 * nested Factory creates instances.
 */
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.IdleMarket.Calls
{
    public class CallClaimInapp : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/InApp/Claim";
        }

        public class Factory : CallCreator<CallClaimInapp>
        {
        }
    }
}
