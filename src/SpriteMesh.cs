using UnityEngine;

/// <summary>
/// Icon drawn on a quad in the world, next to a 3D text: its picture comes from the resources by
/// name, and it is sized like the text's letters.
/// </summary>
public sealed class SpriteMesh : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Renderer of the quad; the one on this object when empty.")]
    private Renderer quadRenderer;

    [SerializeField]
    [Tooltip("Folder of the icons' textures in the resources.")]
    private string texturesFolder = "Icons";

    [SerializeField]
    [Tooltip("World size of the quad for a font size of one.")]
    private float sizePerFontUnit = 0.01f;

    private Color color = Color.white;

    /// <summary>
    /// Gets the name of the shown icon.
    /// </summary>
    public string SpriteName { get; private set; }

    /// <summary>
    /// Gets or sets the tint of the icon.
    /// </summary>
    public Color Color
    {
        get
        {
            return this.color;
        }

        set
        {
            this.color = value;
            if (this.Renderer != null)
            {
                this.Renderer.material.color = value;
            }
        }
    }

    private Renderer Renderer
    {
        get
        {
            if (this.quadRenderer == null)
            {
                this.quadRenderer = GetComponent<Renderer>();
            }

            return this.quadRenderer;
        }
    }

    /// <summary>
    /// Shows the icon of the name at the size of letters of the font size.
    /// </summary>
    /// <param name="spriteName">The name of the icon's texture.</param>
    /// <param name="fontSize">The font size of the text beside the icon.</param>
    public void SetSprite(string spriteName, float fontSize)
    {
        this.SpriteName = spriteName;
        this.transform.localScale = Vector3.one * (fontSize * this.sizePerFontUnit);

        if (this.Renderer == null)
        {
            return;
        }

        string path = string.IsNullOrEmpty(this.texturesFolder) ? spriteName : this.texturesFolder + "/" + spriteName;
        Texture texture = new ResourcesHelper().LoadTexture(path);
        if (texture == null)
        {
            Logger.LogWarning(string.Format("SpriteMesh {0}: no texture at {1}.", this.name, path));
        }

        this.Renderer.material.mainTexture = texture;
        this.Renderer.material.color = this.color;
    }
}
