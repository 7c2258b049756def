using System;

namespace Zaltanix.Core.Game.Server.Engine
{
    /// <summary>
    /// Where the engine posts the calls, and how long it waits for an answer.
    /// </summary>
    [Serializable]
    public class WebCallJsonEngineSettings
    {
        public string url = "";
        public float timeout = 30f;
    }
}
