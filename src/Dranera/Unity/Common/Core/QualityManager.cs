using UnityEngine;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// Chooses the engine's quality level for the device the game runs on.
    /// </summary>
    public static class QualityManager
    {
        /// <summary>
        /// Devices with this much memory (MB) or less get the lowest quality level.
        /// </summary>
        private const int LowMemoryDeviceMemorySize = 1024;

        /// <summary>
        /// Sets the lowest quality level on low-memory devices and the highest on the others.
        /// </summary>
        public static void SetQualityLevel()
        {
            var levelNames = QualitySettings.names;
            var level = SystemInfo.systemMemorySize <= LowMemoryDeviceMemorySize ? 0 : levelNames.Length - 1;
            QualitySettings.SetQualityLevel(level, true);
            Logger.Log(string.Format("Quality level is set to {0}.", levelNames[level]));
        }
    }
}
