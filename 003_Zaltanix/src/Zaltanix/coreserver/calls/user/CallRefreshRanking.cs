/*
 * A session-bound call with command "/User/RefreshRanking"; the answer's "ranking" fills the
 * ranking field.
 */
using zaltanix.ranking;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallRefreshRanking : CallSessionBinded
    {
        public RankingModel ranking;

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
