using UnityEngine;

/// <summary>
/// Base of the views that lay their content out as a horizontal line of rows of the same width,
/// shown through a clipping window; a slide controller pages through them.
/// </summary>
public abstract class RowGridView : MonoBehaviour
{
    /// <summary>
    /// Gets the number of rows.
    /// </summary>
    public abstract int RowsCount { get; }

    /// <summary>
    /// Gets the width of one row.
    /// </summary>
    public abstract float CellWidth { get; }

    /// <summary>
    /// Gets the width of the window the rows are seen through.
    /// </summary>
    public abstract float ContentWidth { get; }

    /// <summary>
    /// Gets the number of whole rows seen through the window at once, at least one.
    /// </summary>
    public int VisibleRowsCount
    {
        get
        {
            if (this.CellWidth <= 0f)
            {
                return 1;
            }

            return Mathf.Max(1, Mathf.FloorToInt(this.ContentWidth / this.CellWidth));
        }
    }
}
