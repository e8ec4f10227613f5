// Stand-in for the Unity engine: renderers, materials, shaders, textures, sprites, fonts and meshes; they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Texture pixel formats.</summary>
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    /// <summary>Texture wrap modes.</summary>
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    /// <summary>Texture filter modes.</summary>
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    /// <summary>Render texture formats.</summary>
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7,
    }

    /// <summary>Draws a mesh (nothing is drawn here); keeps its materials.</summary>
    public class Renderer : Component
    {
        private Material[] sharedMaterialsValue = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;

        /// <summary>Always true: nothing culls.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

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
            for (int i = 0; i < sharedMaterialsValue.Length; i++)
            {
                if (sharedMaterialsValue[i] != null)
                {
                    sharedMaterialsValue[i] = new Material(sharedMaterialsValue[i]) { name = sharedMaterialsValue[i].name + " (Instance)" };
                }
            }
        }
    }

    /// <summary>A mesh renderer.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A skinned mesh renderer: keeps its mesh, bones and bounds.</summary>
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];

        public Transform rootBone { get; set; }

        public Bounds localBounds { get; set; }
    }

    /// <summary>Holds a mesh for a renderer.</summary>
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    /// <summary>A mesh: keeps its arrays.</summary>
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
        }

        public void RecalculateNormals()
        {
        }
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

        public static int PropertyToID(string name) => name.GetHashCode();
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
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        public bool HasProperty(string propertyName) => properties.ContainsKey(propertyName);

        public void SetColor(string propertyName, Color color) => properties[propertyName] = color;

        public Color GetColor(string propertyName) => properties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white;

        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;

        public float GetFloat(string propertyName) => properties.TryGetValue(propertyName, out object v) && v is float f ? f : 0f;

        public void SetInt(string propertyName, int value) => properties[propertyName] = (float)value;

        public int GetInt(string propertyName) => (int)GetFloat(propertyName);

        public void SetVector(string propertyName, Vector4 vector) => properties[propertyName] = vector;

        public Vector4 GetVector(string propertyName) => properties.TryGetValue(propertyName, out object v) && v is Vector4 x ? x : Vector4.zero;

        public void SetTexture(string propertyName, Texture texture) => properties[propertyName] = texture;

        public Texture GetTexture(string propertyName) => properties.TryGetValue(propertyName, out object v) ? v as Texture : null;

        public void SetTextureOffset(string propertyName, Vector2 offset) => properties[propertyName + "_Offset"] = offset;

        public Vector2 GetTextureOffset(string propertyName) =>
            properties.TryGetValue(propertyName + "_Offset", out object v) && v is Vector2 x ? x : Vector2.zero;

        public void SetTextureScale(string propertyName, Vector2 scale) => properties[propertyName + "_Scale"] = scale;

        public Vector2 GetTextureScale(string propertyName) =>
            properties.TryGetValue(propertyName + "_Scale", out object v) && v is Vector2 x ? x : Vector2.one;

        public void EnableKeyword(string keyword) => properties["keyword:" + keyword] = true;

        public void DisableKeyword(string keyword) => properties.Remove("keyword:" + keyword);
    }

    /// <summary>A texture of a given size.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public TextureWrapMode wrapMode { get; set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>A texture whose pixels are kept (black until set).</summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y) => InRange(x, y) ? pixels[y * width + x] : Color.clear;

        public void SetPixel(int x, int y, Color color)
        {
            if (InRange(x, y))
            {
                pixels[y * width + x] = color;
            }
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
            pixels = new Color[this.width * this.height];
            return true;
        }

        /// <summary>Reads nothing from the screen (nothing is drawn): the pixels stay as they are.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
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

            Resize(Math.Max(1, Math.Min(totalWidth, maximumAtlasSize)), Math.Max(1, Math.Min(maxHeight, maximumAtlasSize)));
            var rects = new Rect[textures.Length];
            int x = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                rects[i] = new Rect((float)x / width, 0f, (float)textures[i].width / width, (float)textures[i].height / height);
                x += textures[i].width + padding;
            }

            return rects;
        }

        public Rect[] PackTextures(Texture2D[] textures, int padding) => PackTextures(textures, padding, 2048);

        private bool InRange(int x, int y) => x >= 0 && y >= 0 && x < width && y < height;
    }

    /// <summary>A texture that cameras may render into (they draw nothing).</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) =>
            new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public bool Create() => true;

        public void Release()
        {
        }
    }

    /// <summary>Image file encoding and decoding (no image codec here: nothing is decoded, the encoded form is empty).</summary>
    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) => new byte[0];

        public static byte[] EncodeToJPG(this Texture2D tex) => new byte[0];

        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => new byte[0];

        /// <summary>Decodes nothing; returns whether there was any data.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) => data != null && data.Length > 0;

        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable) => LoadImage(tex, data);
    }

    /// <summary>A sprite: a rectangle of a texture.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect => rect;

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    /// <summary>A font.</summary>
    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name) => this.name = name;

        public Material material { get; set; }

        public int fontSize { get; set; }

        public bool dynamic => true;
    }

    /// <summary>The scene's render settings (fog): kept, nothing is drawn.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;

        public static Color fogColor { get; set; } = Color.gray;
    }

    /// <summary>A light (lights nothing).</summary>
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;

        public float range { get; set; } = 10f;
    }

    /// <summary>The legacy GUI layer of a camera.</summary>
    public class GUILayer : Behaviour
    {
    }
}
