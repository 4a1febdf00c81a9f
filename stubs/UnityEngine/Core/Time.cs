// Stand-in for UnityEngine.Time: the clock of the frame loop. deltaTime is the step EngineLoop.Tick
// was given (times timeScale); time adds them up. Real time here is the sum of the unscaled steps.
namespace UnityEngine
{
    public sealed class Time
    {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            deltaTime = seconds * s_TimeScale;
            time += deltaTime;
        }
    }
}
