// Stand-in for the Unity engine: Time, read from the simulated clock that EngineLoop advances.
namespace UnityEngine
{
    /// <summary>Frame times from the simulated clock that the frame loop advances.</summary>
    public static class Time
    {
        private static float timeScaleValue = 1f;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        /// <summary>Unscaled seconds since the start (simulated, like every other time here).</summary>
        public static float realtimeSinceStartup => unscaledTime;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => timeScaleValue;
            set => timeScaleValue = value < 0f ? 0f : value;
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledTime += seconds;
            deltaTime = seconds * timeScaleValue;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            timeScaleValue = 1f;
        }
    }
}
