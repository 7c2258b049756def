/*
 * Adds a server refresh to the generic ranking controller, storing results in the base class's
 * _rankings map.
 */
using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.ranking;
using Zenject;

namespace Zaltanix.Game
{
    public class RankingController : RankingController<RankingModel>
    {
        [Inject] private CallRefreshRanking.Factory _callRefreshRankingFactory;

        /// <summary>
        /// The ranking of that id takes the server's answer before ok is called.
        /// </summary>
        public void Refresh(string rankingId, Action<CallBase> ok, Action<CallBase> fail)
        {
            // A new call object is made for each refresh; on success its ranking replaces any
            // entry stored under rankingId, then ok runs if given, while fail is handed to the
            // call as is.
            CallRefreshRanking call = _callRefreshRankingFactory.Create();
            call.Call(reply =>
            {
                _rankings[rankingId] = call.ranking;
                if (ok != null)
                {
                    ok(reply);
                }
            }, fail);
        }
    }
}
