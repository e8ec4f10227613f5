// Stand-in for the Unity engine: Resources, TextAsset, ScriptableObject, AssetBundle and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from the folder Resources beside the loaded assemblies. A file Resources/&lt;path&gt;.asset is a
    /// ScriptableObject: JSON whose "m_Script" names the class (else the type asked for) and whose other members set
    /// the serialized fields of that name. A file Resources/&lt;path&gt;.prefab is a GameObject (see PrefabAsset). Any other
    /// file Resources/&lt;path&gt;.&lt;extension&gt; loads as a TextAsset. With no file: asked for a GameObject, it gives a
    /// blank, inactive prefab named after the path's last part (null in a folder of .prefab files: its placeholders are the
    /// prefabs the code reads, so one it lacks is missing, and the code's fallback loads); asked for a texture, material or
    /// another plain asset type, a blank object of that type; asked for a TextAsset, a ScriptableObject, a component or
    /// any Object, null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        /// <summary>The folder that the resources are read from.</summary>
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The text asset at the path, or null.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = (path ?? string.Empty).Replace('\\', '/').Trim('/');
            lock (cache)
            {
                if (cache.TryGetValue((path, null), out Object asset) && asset && systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }

                if (cache.TryGetValue((path, systemTypeInstance), out Object cached) && cached)
                {
                    return cached;
                }

                Object loaded = LoadUncached(path, systemTypeInstance, out bool fromFile);
                if (loaded != null)
                {
                    cache[(path, fromFile ? null : systemTypeInstance)] = loaded;
                }

                return loaded;
            }
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        /// <summary>Loads at once; the request reports done from the next frame on.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { loaded = Load(path, type) };
            EngineLoop.AtEndOfFrame(request.Complete);
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        internal static void ClearCache()
        {
            lock (cache)
            {
                cache.Clear();
            }
        }

        private static Object LoadUncached(string path, Type type, out bool fromFile)
        {
            fromFile = true;
            string file = FindFile(path);
            if (file != null && file.EndsWith(".asset", StringComparison.Ordinal))
            {
                Object asset = ScriptableAsset.Read(file, type);
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            else if (file != null && file.EndsWith(".prefab", StringComparison.Ordinal) && type == typeof(GameObject))
            {
                return PrefabAsset.Read(file);
            }
            else if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return ReadText(file);
            }

            fromFile = false;
            string assetName = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (type == typeof(GameObject))
            {
                string folder = Path.GetDirectoryName(Path.Combine(Folder, path));
                if (Directory.Exists(folder) && Directory.GetFiles(folder, "*.prefab").Length > 0)
                {
                    return null;
                }

                var prefab = new GameObject(assetName, false) { isAsset = true };
                return prefab;
            }

            if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)
                || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }

            Object blank;
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                blank = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            }
            else if (type == typeof(Material))
            {
                blank = new Material(Shader.Find("Standard"));
            }
            else
            {
                blank = type.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(type) : null;
            }

            if (blank != null)
            {
                blank.name = assetName;
            }

            return blank;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Folder, path);
            string directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }

            string fileName = Path.GetFileName(full);
            return Directory.GetFiles(directory)
                .Where(f => Path.GetFileNameWithoutExtension(f) == fileName && !f.EndsWith(".meta", StringComparison.Ordinal))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }

        private static TextAsset ReadText(string file) =>
            new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
    }

    /// <summary>Reads a ScriptableObject from a .asset file of JSON (see Resources).</summary>
    internal static class ScriptableAsset
    {
        internal static readonly System.Text.Json.JsonSerializerOptions Options = new System.Text.Json.JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
        };

        public static Object Read(string file, Type asked)
        {
            using (var document = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file)))
            {
                System.Text.Json.JsonElement root = document.RootElement;
                Type type = asked;
                if (root.TryGetProperty("m_Script", out System.Text.Json.JsonElement script))
                {
                    type = FindType(script.GetString()) ?? asked;
                }

                if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Debug.LogError($"The asset {file} names no ScriptableObject class.");
                    return null;
                }

                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                asset.name = Path.GetFileNameWithoutExtension(file);
                foreach (System.Text.Json.JsonProperty property in root.EnumerateObject())
                {
                    System.Reflection.FieldInfo field = FindField(type, property.Name);
                    if (field != null)
                    {
                        field.SetValue(asset, System.Text.Json.JsonSerializer.Deserialize(property.Value.GetRawText(), field.FieldType, Options));
                    }
                }

                return asset;
            }
        }

        /// <summary>The class of that name in the loaded assemblies, or null.</summary>
        internal static Type FindType(string className) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);

        /// <summary>
        /// The serialized field of that name of an asset's or a component's class: public or [SerializeField] (any field
        /// of an engine stand-in's class), not read-only; null when there is none.
        /// </summary>
        internal static System.Reflection.FieldInfo FindField(Type type, string name)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                System.Reflection.FieldInfo field = t.GetField(name, flags);
                if (field != null && !field.IsInitOnly
                    && (field.IsPublic || field.GetCustomAttributes(typeof(SerializeField), false).Length > 0 || t.Assembly == typeof(Object).Assembly))
                {
                    return field;
                }
            }

            return null;
        }
    }

    /// <summary>A text or binary file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] content;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text) => content = Encoding.UTF8.GetBytes(text ?? string.Empty);

        internal TextAsset(byte[] bytes) => content = bytes;

        /// <summary>The content as UTF-8 text (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(content);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes => (byte[])content.Clone();

        public override string ToString() => text;
    }

    /// <summary>The base of data assets.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>Makes the object and sends it Awake and OnEnable, as the engine does.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            CallMessage(instance, "Awake");
            CallMessage(instance, "OnEnable");
            return instance;
        }

        private static void CallMessage(ScriptableObject instance, string name)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var method = t.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(instance, null);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }

                    return;
                }
            }
        }
    }

    /// <summary>A bundle of assets downloaded at run time (none are: a bundle here holds nothing).</summary>
    public class AssetBundle : Object
    {
        public bool Contains(string name) => false;

        public Object LoadAsset(string name) => null;

        public Object LoadAsset(string name, Type type) => null;

        public void Unload(bool unloadAllLoadedObjects) => isDestroyed = true;
    }

    /// <summary>The cache of downloaded asset bundles (always empty and ready).</summary>
    public static class Caching
    {
        public static bool ready => true;

        public static bool IsVersionCached(string url, int version) => false;
    }
}
