using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallRefreshRanking : CallSessionBinded
    {
        [Inject]
        public void OnInject()
        {
            command = "/User/RefreshRanking";
        }

        public class Factory : CallCreator<CallRefreshRanking>
        {
        }
    }
}
