// Stand-in for the Unity engine: renderers, materials, shaders, textures, fonts and meshes; they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Texture pixel formats.</summary>
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
    }

    /// <summary>Texture wrap modes.</summary>
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    /// <summary>Draws a mesh (nothing is drawn here); keeps its materials.</summary>
    public class Renderer : Component
    {
        private Material[] sharedMaterialsValue = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;

        /// <summary>Whether it is enabled on an active object: nothing culls here.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        /// <summary>A box of no size at the object's position (there is no mesh data).</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get => sharedMaterialsValue.Length > 0 ? sharedMaterialsValue[0] : null;
            set => sharedMaterialsValue = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])sharedMaterialsValue.Clone();
            set => sharedMaterialsValue = value != null ? (Material[])value.Clone() : new Material[0];
        }

        /// <summary>This renderer's own copy of its first material (made on first use, as the engine does).</summary>
        public Material material
        {
            get
            {
                InstantiateMaterials();
                return sharedMaterial;
            }

            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        public Material[] materials
        {
            get
            {
                InstantiateMaterials();
                return sharedMaterials;
            }

            set
            {
                sharedMaterials = value;
                instanced = true;
            }
        }

        private void InstantiateMaterials()
        {
            if (instanced)
            {
                return;
            }

            instanced = true;
            var copies = new Material[sharedMaterialsValue.Length];
            for (int i = 0; i < copies.Length; i++)
            {
                Material shared = sharedMaterialsValue[i];
                copies[i] = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : null;
            }

            sharedMaterialsValue = copies;
        }
    }

    /// <summary>A skinned mesh renderer: keeps its mesh, bones and bounds.</summary>
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];

        public Bounds localBounds { get; set; }
    }

    /// <summary>A mesh (no vertex data here).</summary>
    public class Mesh : Object
    {
    }

    /// <summary>A shader, known by name.</summary>
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader shader) || !shader)
                {
                    shader = new Shader { name = name };
                    shaders[name] = shader;
                }

                return shader;
            }
        }
    }

    /// <summary>A material: its shader and the colours, floats and textures set on it.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Texture mainTexture { get => Get<Texture>("_MainTex"); set => SetTexture("_MainTex", value); }

        public Vector2 mainTextureOffset { get => Get<Vector2>("_MainTex_Offset"); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string propertyName, Color color) => properties[propertyName] = color;

        /// <summary>The colour set under the name (white when none was).</summary>
        public Color GetColor(string propertyName) => properties.ContainsKey(propertyName) ? Get<Color>(propertyName) : Color.white;

        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;

        public void SetTexture(string propertyName, Texture texture) => properties[propertyName] = texture;

        public void SetTextureOffset(string propertyName, Vector2 offset) => properties[propertyName + "_Offset"] = offset;

        private T Get<T>(string key) => properties.TryGetValue(key, out object v) && v is T t ? t : default;
    }

    /// <summary>A texture of a given size.</summary>
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A texture (its pixels are not kept: nothing is drawn or read).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void Apply(bool updateMipmaps = true)
        {
        }

        /// <summary>Reads nothing from the screen (nothing is drawn).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>Places the textures side by side in this one; the rects are their places in 0..1 units.</summary>
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int totalWidth = 0, maxHeight = 0;
            foreach (Texture2D texture in textures)
            {
                totalWidth += texture.width + padding;
                maxHeight = Math.Max(maxHeight, texture.height);
            }

            width = Math.Max(1, Math.Min(totalWidth, maximumAtlasSize));
            height = Math.Max(1, Math.Min(maxHeight, maximumAtlasSize));
            var rects = new Rect[textures.Length];
            int x = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                rects[i] = new Rect((float)x / width, 0f, (float)textures[i].width / width, (float)textures[i].height / height);
                x += textures[i].width + padding;
            }

            return rects;
        }
    }

    /// <summary>A texture that cameras may render into (they draw nothing).</summary>
    public class RenderTexture : Texture
    {
        private RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height);

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    /// <summary>Image file encoding and decoding (no image codec here: nothing is decoded, the encoded form is empty).</summary>
    public static class ImageConversion
    {
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => new byte[0];

        /// <summary>Decodes nothing; returns whether there was any data.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) => data != null && data.Length > 0;
    }

    /// <summary>A font.</summary>
    public class Font : Object
    {
    }

    /// <summary>The legacy GUI layer of a camera.</summary>
    public class GUILayer : Behaviour
    {
    }

    /// <summary>The scene's render settings (fog): kept, nothing is drawn.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;
    }
}
