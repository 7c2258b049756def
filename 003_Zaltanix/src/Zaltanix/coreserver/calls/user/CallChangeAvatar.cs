/*
 * A session-bound call whose command, set when Zenject injects it, is "/User/ChangeAvatar".
 */
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallChangeAvatar : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/User/ChangeAvatar";
        }

        public class Factory : CallCreator<CallChangeAvatar>
        {
        }
    }
}
