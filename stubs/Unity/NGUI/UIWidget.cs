// Stand-in for NGUI's UIWidget (a drawn rectangle keeping its colour, alpha, depth and size).
using UnityEngine;

/// <summary>
/// A drawn NGUI rectangle: keeps its colour, alpha, depth and size.
/// </summary>
public class UIWidget : UIRect
{
    [SerializeField]
    private Color widgetColor = Color.white;

    [SerializeField]

    private int widgetWidth = 100;

    [SerializeField]

    private int widgetHeight = 100;

    [SerializeField]

    private int widgetDepth;

    /// <summary>
    /// The widget's colour; its a channel is the widget's alpha.
    /// </summary>
    public Color color
    {
        get { return this.widgetColor; }
        set { this.widgetColor = value; }
    }

    /// <summary>
    /// The widget's alpha (the a channel of its colour).
    /// </summary>
    public override float alpha
    {
        get { return this.widgetColor.a; }
        set
        {
            Color c = this.widgetColor;
            c.a = value;
            this.widgetColor = c;
        }
    }

    /// <summary>
    /// The drawing order among the widgets of a panel.
    /// </summary>
    public int depth
    {
        get { return this.widgetDepth; }
        set { this.widgetDepth = value; }
    }

    /// <summary>
    /// Width in pixels (at least 2).
    /// </summary>
    public int width
    {
        get { return this.widgetWidth; }
        set { this.widgetWidth = Mathf.Max(2, value); }
    }

    /// <summary>
    /// Height in pixels (at least 2).
    /// </summary>
    public int height
    {
        get { return this.widgetHeight; }
        set { this.widgetHeight = Mathf.Max(2, value); }
    }

    /// <summary>
    /// The size in local coordinates: width and height.
    /// </summary>
    public Vector2 localSize
    {
        get { return new Vector2(this.widgetWidth, this.widgetHeight); }
    }

    /// <summary>
    /// Sets width and height together.
    /// </summary>
    public void SetDimensions(int w, int h)
    {
        this.width = w;
        this.height = h;
    }

    /// <summary>
    /// Fits the widget to its content's native size; a plain widget has none.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}
