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

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>Unscaled seconds since the start (simulated, like every other time here).</summary>
        public static float realtimeSinceStartup => unscaledTime;

        public static float timeSinceLevelLoad => time - levelLoadTime;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => timeScaleValue;
            set => timeScaleValue = value < 0f ? 0f : value;
        }

        private static float levelLoadTime;

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            deltaTime = seconds * timeScaleValue;
            time += deltaTime;
        }

        internal static void MarkLevelLoad() => levelLoadTime = time;

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            levelLoadTime = 0f;
            timeScaleValue = 1f;
        }
    }
}
