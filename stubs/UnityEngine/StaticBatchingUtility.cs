// Stand-in for UnityEngine.StaticBatchingUtility (engine not available here): there is no renderer to batch for, so combining leaves the objects as they are.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
