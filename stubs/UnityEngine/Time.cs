// Stand-in for UnityEngine (Unity 5.4 API): Time (the engine clock: the wall clock scaled by timeScale, advanced by each frame).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        // As Unity's maximumDeltaTime: one frame's step is at most 1/3 s, so a stalled frame does
        // not make the game jump.
        private const float MaximumDeltaTime = 0.3333333f;

        private static readonly Stopwatch s_clock = Stopwatch.StartNew();
        private static double s_lastFrameReal;
        private static float s_timeScale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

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
            if (step > MaximumDeltaTime)
            {
                step = MaximumDeltaTime;
            }
            deltaTime = step * s_timeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
