// Stand-in for UnityEngine's Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        internal static void Reset() { rng = new System.Random(); }

        // Int version excludes max; float version includes it.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { double a = rng.NextDouble() * 2 * System.Math.PI, r = System.Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a))); }
        }
        public static Vector3 insideUnitSphere
        {
            get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
        }
        public static Vector3 onUnitSphere => insideUnitSphere.normalized;
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
        public static Color ColorHSV() => Color.HSVToRGB(value, value, value);
    }
}
