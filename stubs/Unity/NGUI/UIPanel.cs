// Stand-in for NGUI's UIPanel (a rectangle holding widgets, with its own alpha, depth and clipping).
using UnityEngine;

/// <summary>
/// Holds widgets; keeps its alpha, depth and clipping region.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField]
    private float panelAlpha = 1f;

    /// <summary>
    /// The panel's alpha, applied to all its widgets.
    /// </summary>
    public override float alpha
    {
        get { return this.panelAlpha; }
        set { this.panelAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// The drawing order among panels.
    /// </summary>
    [field: SerializeField]
    public int depth { get; set; }

    /// <summary>
    /// The clipping region: x, y centre and z, w size.
    /// </summary>
    [field: SerializeField]
    public Vector4 baseClipRegion { get; set; } = new Vector4(0f, 0f, 300f, 200f);

    /// <summary>
    /// The clipping region as finally applied: x, y centre and z, w size.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get { return this.baseClipRegion; }
    }

    /// <summary>
    /// The width of the panel's view.
    /// </summary>
    public float width
    {
        get { return this.finalClipRegion.z; }
    }

    /// <summary>
    /// The height of the panel's view.
    /// </summary>
    public float height
    {
        get { return this.finalClipRegion.w; }
    }
}
