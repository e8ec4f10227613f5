// Stand-in for NGUI's UITable (lays its children out one below the other by their widgets' size).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in columns (one column by default), each cell as large as its child's widgets.
/// </summary>
public class UITable : UIWidgetContainer
{
    /// <summary>
    /// Called when the table has laid its children out.
    /// </summary>
    public delegate void OnReposition();

    /// <summary>
    /// The order the children are laid out in.
    /// </summary>
    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public int columns;

    public Sorting sorting = Sorting.None;

    public bool hideInactive = true;

    /// <summary>
    /// Space kept around each cell, in pixels.
    /// </summary>
    public Vector2 padding = Vector2.zero;

    /// <summary>
    /// Set to lay the children out on the next frame.
    /// </summary>
    public bool repositionNow;

    /// <summary>
    /// Called after each layout.
    /// </summary>
    public OnReposition onReposition;

    /// <summary>
    /// Lays the children out now and calls onReposition.
    /// </summary>
    public void Reposition()
    {
        this.repositionNow = false;
        List<Transform> children = this.GetLayoutChildren(this.hideInactive, (int)this.sorting);

        float x = 0f;
        float y = 0f;
        float rowHeight = 0f;
        int column = 0;
        foreach (Transform child in children)
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child, !this.hideInactive);
            Vector3 size = bounds.size;
            child.localPosition = new Vector3(
                x + this.padding.x - (bounds.center.x - bounds.extents.x),
                y - this.padding.y - (bounds.center.y + bounds.extents.y),
                child.localPosition.z);

            rowHeight = Mathf.Max(rowHeight, size.y + this.padding.y * 2f);
            if (this.columns > 0 && ++column < this.columns)
            {
                x += size.x + this.padding.x * 2f;
                continue;
            }

            column = 0;
            x = 0f;
            y -= rowHeight;
            rowHeight = 0f;
        }

        if (this.onReposition != null)
        {
            this.onReposition();
        }
    }

    private void Start()
    {
        this.Reposition();
    }

    private void Update()
    {
        if (this.repositionNow)
        {
            this.Reposition();
        }
    }
}
