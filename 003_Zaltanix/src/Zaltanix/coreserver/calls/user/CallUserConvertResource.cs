/*
 * A session-bound call whose command, set when Zenject injects it, is "/User/ConvertResource".
 */
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallUserConvertResource : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/User/ConvertResource";
        }

        public class Factory : CallCreator<CallUserConvertResource>
        {
        }
    }
}
