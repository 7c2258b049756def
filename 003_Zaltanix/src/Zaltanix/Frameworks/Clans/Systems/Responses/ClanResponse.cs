#region Namespaces

using System.Collections.Generic;
using Zaltanix.Frameworks.Clans.Model;

#endregion

namespace Zaltanix.Frameworks.Clans.Systems.Responses {
    /// <summary>
    /// What a clan request ended with: the server's error code when it failed, and the clans it
    /// told of.
    /// </summary>
    public class ClanResponse {
        public bool Success { get; private set; }

        public int ErrorCode { get; private set; }

        public List<IClan> Clans { get; private set; }

        public IClan Clan { get { return Clans.Count > 0 ? Clans[0] : null; } }

        public ClanResponse(bool success, int errorCode) {
            Success = success;
            ErrorCode = errorCode;
            Clans = new List<IClan>();
        }
    }
}
