using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.CombatLog.Model;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public interface ICombatLogSystem
    {
        void RefreshData(Action<bool> onServerReply = null);
        IEnumerable<ICombatLogEntry> FindEntries(string contextFilter = "", EVictoryFilter victoryFilter = EVictoryFilter.None, ETypeFilter typeFilter = ETypeFilter.None);
    }
}
