// Stand-in for UnityEngine.Random (Unity engine, not available here): random numbers from a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(12345);

        // Unity's value is inclusive of 1; the difference is immaterial here.
        public static float value => (float)rng.NextDouble();

        internal static void Reset(int seed = 12345) { rng = new System.Random(seed); }
    }
}
