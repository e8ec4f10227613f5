// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are names; loading one destroys the old scene's objects).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>How a scene is loaded.</summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    /// <summary>A loaded scene: its name and build index.</summary>
    public struct Scene : IEquatable<Scene>
    {
        internal int handle;

        public string name => SceneManager.NameOf(handle);

        public int buildIndex => SceneManager.BuildIndexOf(handle);

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.handle == rhs.handle;

        public static bool operator !=(Scene lhs, Scene rhs) => lhs.handle != rhs.handle;

        public override bool Equals(object other) => other is Scene s && s.handle == handle;

        public bool Equals(Scene other) => other.handle == handle;

        public override int GetHashCode() => handle;
    }

    /// <summary>
    /// Loads scenes by name or build index. A scene is only a name here (nothing is read): loading one in Single mode
    /// destroys the objects of the loaded scenes that are not kept by DontDestroyOnLoad and makes it the active scene;
    /// then sceneLoaded is raised and the active scripts get OnLevelWasLoaded(buildIndex). A load asked for during a
    /// frame happens at its end; outside a frame, at once. The first active scene is "Initialization"; build indexes go
    /// to scene names in the order they are first loaded.
    /// </summary>
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = -1;
        private const string InitialSceneName = "Initialization";

        private static readonly List<string> buildNames = new List<string> { InitialSceneName };
        private static readonly Dictionary<int, string> loaded = new Dictionary<int, string>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> pending =
            new List<(string, LoadSceneMode, AsyncOperation)>();

        private static int lastHandle;
        private static int activeHandle;

        static SceneManager() => ResetScenes();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static int ActiveHandle => activeHandle;

        public static Scene GetActiveScene() => new Scene { handle = activeHandle };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOfIndex(sceneBuildIndex), LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineLoop.InFrame)
            {
                pending.Add((sceneName, mode, null));
            }
            else
            {
                Load(sceneName, mode);
            }
        }

        /// <summary>Loads the scene at the end of a frame once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            pending.Add((sceneName, mode, operation));
            return operation;
        }

        internal static Scene GetSceneByHandle(int handle) => new Scene { handle = handle };

        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyOnLoadHandle)
            {
                return "DontDestroyOnLoad";
            }

            return loaded.TryGetValue(handle, out string name) ? name : null;
        }

        internal static int BuildIndexOf(int handle)
        {
            string name = NameOf(handle);
            return handle == DontDestroyOnLoadHandle || name == null ? -1 : buildNames.IndexOf(name);
        }

        internal static void ProcessPendingLoads()
        {
            foreach (var load in pending.ToArray())
            {
                if (load.operation != null && !load.operation.allowSceneActivation)
                {
                    continue;
                }

                pending.Remove(load);
                Load(load.name, load.mode);
                load.operation?.Complete();
            }
        }

        internal static void ResetScenes()
        {
            pending.Clear();
            loaded.Clear();
            lastHandle = 1;
            activeHandle = lastHandle;
            loaded[activeHandle] = InitialSceneName;
        }

        private static string NameOfIndex(int index) => index >= 0 && index < buildNames.Count ? buildNames[index] : "Scene" + index;

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!buildNames.Contains(sceneName))
            {
                buildNames.Add(sceneName);
            }

            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.GameObjects)
                {
                    if (!go.isDestroyed && go.transform.parent == null && loaded.ContainsKey(go.sceneHandle))
                    {
                        go.DestroyHierarchy();
                    }
                }

                loaded.Clear();
            }

            int newHandle = ++lastHandle;
            loaded[newHandle] = sceneName;
            Scene scene = new Scene { handle = newHandle };
            if (mode == LoadSceneMode.Single)
            {
                activeHandle = newHandle;
            }

            EngineLoop.Guard(() => sceneLoaded?.Invoke(scene, mode));
            EngineLoop.Broadcast("OnLevelWasLoaded", scene.buildIndex);
        }
    }
}
