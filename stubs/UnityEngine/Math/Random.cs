// Stand-in for UnityEngine's Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        internal static void Reset() { rng = new System.Random(); }

        // Int version excludes max; float version includes it.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
