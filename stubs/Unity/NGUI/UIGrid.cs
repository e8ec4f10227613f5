// Stand-in for NGUI's UIGrid (lays its children out in cells of a fixed size).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in a row of fixed-size cells (or lines of maxPerLine cells).
/// </summary>
public class UIGrid : UIWidgetContainer
{
    /// <summary>
    /// Called when the grid has laid its children out.
    /// </summary>
    public delegate void OnReposition();

    /// <summary>
    /// The direction the cells follow.
    /// </summary>
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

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

    public Arrangement arrangement = Arrangement.Horizontal;

    public Sorting sorting = Sorting.None;

    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public bool hideInactive = true;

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

        int x = 0;
        int y = 0;
        foreach (Transform child in children)
        {
            float depth = child.localPosition.z;
            child.localPosition = this.arrangement == Arrangement.Horizontal
                ? new Vector3(this.cellWidth * x, -this.cellHeight * y, depth)
                : new Vector3(this.cellWidth * y, -this.cellHeight * x, depth);

            if (++x >= this.maxPerLine && this.maxPerLine > 0)
            {
                x = 0;
                y++;
            }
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
