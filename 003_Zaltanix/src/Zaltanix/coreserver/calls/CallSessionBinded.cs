using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// A call that carries the session of the logged-in player, as the settings hold it when the
    /// call is created.
    /// </summary>
    public class CallSessionBinded : CallBase
    {
        [Inject]
        protected CoreServerSettings _serverSettings;

        [Inject]
        public void BindSession()
        {
            AddParameter("session", _serverSettings.session);
        }
    }
}
