// Stand-in for UnityEngine (Unity 5.4 API): Time (the engine clock, advanced by EngineDriver.Frame).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        // Unity caps one frame's step at maximumDeltaTime (1/3 s) so a stalled frame does not jump the game.
        public const float maximumDeltaTime = 0.3333333f;

        private static readonly Stopwatch s_clock = Stopwatch.StartNew();
        private static double s_lastFrameReal;
        private static float s_timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_clock.Elapsed.TotalSeconds; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            double now = s_clock.Elapsed.TotalSeconds;
            float step = (float)(now - s_lastFrameReal);
            s_lastFrameReal = now;
            if (step > maximumDeltaTime)
            {
                step = maximumDeltaTime;
            }
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * s_timeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
