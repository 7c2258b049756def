// Stand-in for UnityEngine.Caching (engine not available here): the asset-bundle cache, which has nothing to set up on this host.
namespace UnityEngine
{
    public static class Caching
    {
        /// <summary>
        /// The cache is ready at once: there is no disk cache to open first.
        /// </summary>
        public static bool ready
        {
            get { return true; }
        }
    }
}
