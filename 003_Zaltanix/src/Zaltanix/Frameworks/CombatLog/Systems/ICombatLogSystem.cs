/*
 * Refreshes combat log data, passing a bool to onServerReply once answered.
 */
using System;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public interface ICombatLogSystem
    {
        void RefreshData(Action<bool> onServerReply = null);
    }
}
