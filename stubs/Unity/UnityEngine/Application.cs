// Stand-in for the Unity engine: Application, SystemInfo and their enums (the editor's platform unless a test sets a device's).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>The platform the game runs on.</summary>
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    /// <summary>How the device reaches the internet.</summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    /// <summary>
    /// The running application: it runs as in the editor (isEditor true, platform WindowsEditor) unless a test sets a
    /// device's platform, with the network reachable.
    /// </summary>
    public static class Application
    {
        private static readonly List<string> openedUrls = new List<string>();
        private static string persistentPath;
        private static bool isQuitting;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised by every Debug.Log* call.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>WindowsEditor; a test may set another (stand-in only; EngineLoop.Reset sets it back).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        /// <summary>True on the editor's platform, false on a device's platform that a test set.</summary>
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor;

        public static bool isPlaying => true;

        public static bool isFocused { get; internal set; } = true;

        public static string version => "1.0.0";

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>A folder under the system's temp folder, made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                    Directory.CreateDirectory(persistentPath);
                }

                return persistentPath;
            }
        }

        /// <summary>The urls that OpenURL was asked to open, oldest first (stand-in only; nothing opens).</summary>
        public static IReadOnlyList<string> openedURLs => openedUrls.ToArray();

        /// <summary>Records the url; no browser opens.</summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Sends OnApplicationQuit to the active scripts and marks the application as quitting.</summary>
        public static void Quit()
        {
            if (isQuitting)
            {
                return;
            }

            isQuitting = true;
            EngineLoop.Broadcast("OnApplicationQuit", null);
        }

        internal static bool HasLogListeners => logMessageReceived != null;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                // A failing log listener must not fail the caller's log call (nor log again).
                Console.Out.WriteLine("Exception in a log listener: " + e);
            }
        }

        internal static void ResetApplication()
        {
            isQuitting = false;
            isFocused = true;
            openedUrls.Clear();
        }
    }

    /// <summary>Facts about the device (a desktop with no gyroscope).</summary>
    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in PC";

        /// <summary>An id of this machine: a hash of its name and user, the same on every start.</summary>
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();

        public static string operatingSystem => Environment.OSVersion.ToString();

        public static bool supportsGyroscope => false;

        public static int systemMemorySize => 4096;
    }
}
