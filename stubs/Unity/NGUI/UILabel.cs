// Stand-in for NGUI's UILabel (a widget showing text).
using UnityEngine;

/// <summary>
/// A widget showing text; it keeps its text, font and effect settings.
/// </summary>
public class UILabel : UIWidget
{
    /// <summary>
    /// The effect drawn around the text.
    /// </summary>
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    /// <summary>
    /// What the label does with text that doesn't fit.
    /// </summary>
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    [SerializeField]

    private string labelText = string.Empty;

    /// <summary>
    /// The text shown.
    /// </summary>
    public string text
    {
        get { return this.labelText; }
        set { this.labelText = value ?? string.Empty; }
    }

    /// <summary>
    /// The font: a dynamic Font or an NGUI UIFont.
    /// </summary>
    [field: SerializeField]
    public Object ambigiousFont { get; set; }

    /// <summary>
    /// The effect drawn around the text.
    /// </summary>
    [field: SerializeField]
    public Effect effectStyle { get; set; }

    /// <summary>
    /// The colour of the effect.
    /// </summary>
    [field: SerializeField]
    public Color effectColor { get; set; } = Color.black;

    /// <summary>
    /// The distance of the effect from the text, in pixels.
    /// </summary>
    [field: SerializeField]
    public Vector2 effectDistance { get; set; } = new Vector2(1f, 1f);

    /// <summary>
    /// What the label does with text that doesn't fit.
    /// </summary>
    [field: SerializeField]
    public Overflow overflowMethod { get; set; }
}
