using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the host's first scene in a fresh data folder.
    /// </summary>
    public static class Boot
    {
        public static Host.Game Start(string dataPath = null)
        {
            dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            return Host.Game.Start(dataPath, 0);
        }
    }
}
