using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Sent without a session: registers a new player for the device. It sends and reads back what
    /// the login does.
    /// </summary>
    public class CallUserRegister : CallUserLogin
    {
        [Inject]
        public void OnInjectRegister()
        {
            command = "/User/Register";
        }

        public new class Factory : CallCreator<CallUserRegister>
        {
        }
    }
}
