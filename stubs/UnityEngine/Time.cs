// Stand-in for UnityEngine.Time (Unity engine, not available here): simulated frame time, one frame = fixedDeltaTime, so runs are repeatable.
namespace UnityEngine
{
    public class Time
    {
        internal const float defaultFixedDeltaTime = 0.0166666f;   // (int)(1 / it) is 60
        internal static double timeD, unscaledD;
        internal static int frames;
        internal static float scale = 1f, fixedDt = defaultFixedDeltaTime, dt = defaultFixedDeltaTime;

        public static float deltaTime => dt;
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float fixedDeltaTime { get => fixedDt; set => fixedDt = value; }
        public static int frameCount => frames;
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            frames = 0;
            scale = 1f;
            fixedDt = dt = defaultFixedDeltaTime;
        }
    }
}
