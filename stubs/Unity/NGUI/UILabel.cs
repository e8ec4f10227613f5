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
    public Object ambigiousFont { get; set; }

    /// <summary>
    /// The effect drawn around the text.
    /// </summary>
    public Effect effectStyle { get; set; }

    /// <summary>
    /// The colour of the effect.
    /// </summary>
    public Color effectColor { get; set; } = Color.black;

    /// <summary>
    /// The distance of the effect from the text, in pixels.
    /// </summary>
    public Vector2 effectDistance { get; set; } = new Vector2(1f, 1f);

    /// <summary>
    /// What the label does with text that doesn't fit.
    /// </summary>
    public Overflow overflowMethod { get; set; }
}
