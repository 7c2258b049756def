/*
 * Server call that asks the server to refresh the combat log, sending the local user's id and the
 * current server time.
 */
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Calls
{
    public class CallRefreshCombatLog : CallBase, IInitializable
    {
        [Inject(Id = "localplayer")] protected UserModel player;
        [Inject(Id = "localplayer")] protected zaltanix.corebase.IGameDynamicModel gameData;
        [Inject] private ServerTimeController _timeController;


        /// <summary>
        /// Write-only; each assignment adds the value under "id_user" through AddParameter.
        /// </summary>
        public string UserId
        {
            set { AddParameter("id_user", value); }
        }

        public int Time
        {
            set { AddParameter("time", value); }
        }

        /// <summary>
        /// [Inject] makes Zenject call this after field injection, so player and _timeController
        /// are already set when the parameters are added.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            command = "CombatLog/RefreshData";
            UserId = player.id_user;
            Time = _timeController.GetServerTimestamp();
        }

        public class Factory : Factory<CallRefreshCombatLog>
        {
        }
    }
}
