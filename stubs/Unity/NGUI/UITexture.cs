// Stand-in for NGUI's UITexture (a widget drawing a whole texture).
using UnityEngine;

/// <summary>
/// A widget drawing a texture (or part of it, see uvRect).
/// </summary>
public class UITexture : UIBasicSprite
{
    [SerializeField]
    private Texture texture;

    [SerializeField]

    private Material textureMaterial;

    [SerializeField]

    private Rect textureRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// The texture drawn.
    /// </summary>
    public Texture mainTexture
    {
        get { return this.texture; }
        set { this.texture = value; }
    }

    /// <summary>
    /// The material the texture is drawn with.
    /// </summary>
    public Material material
    {
        get { return this.textureMaterial; }
        set { this.textureMaterial = value; }
    }

    /// <summary>
    /// The part of the texture drawn, in texture coordinates (0..1).
    /// </summary>
    public Rect uvRect
    {
        get { return this.textureRect; }
        set { this.textureRect = value; }
    }

    /// <summary>
    /// Sizes the widget to the texture's size.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (this.texture != null)
        {
            this.SetDimensions(
                Mathf.RoundToInt(this.texture.width * this.textureRect.width),
                Mathf.RoundToInt(this.texture.height * this.textureRect.height));
        }
    }
}
