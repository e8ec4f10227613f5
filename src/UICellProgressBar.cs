using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress drawn as a row of cells, one cell a point: the reached points are filled, the points
/// that can still be reached are empty, and the cells beyond the maximum are locked.
/// </summary>
public sealed class UICellProgressBar : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Sprite every cell is made from.")]
    private UISprite cellPrefab;

    [SerializeField]
    [Tooltip("Distance between two neighbouring cells along the local x axis.")]
    private float cellsOffset = 30f;

    [SerializeField]
    [Tooltip("Sprite of a reached cell.")]
    private string filledCellSprite = "CellFilled";

    [SerializeField]
    [Tooltip("Sprite of a cell that can still be reached.")]
    private string emptyCellSprite = "CellEmpty";

    [SerializeField]
    [Tooltip("Sprite of a cell beyond the maximum; empty hides such cells.")]
    private string lockedCellSprite = "CellLocked";

    private readonly List<UISprite> cells = new List<UISprite>();

    /// <summary>
    /// Gets the distance between two neighbouring cells along the local x axis.
    /// </summary>
    public float CellsOffset
    {
        get { return this.cellsOffset; }
    }

    /// <summary>
    /// Gets the number of reached points shown.
    /// </summary>
    public int Actual { get; private set; }

    /// <summary>
    /// Gets the number of points that can be reached.
    /// </summary>
    public int Max { get; private set; }

    /// <summary>
    /// Gets the number of cells.
    /// </summary>
    public int Total { get; private set; }

    /// <summary>
    /// Shows the reached points out of the maximum, with one cell a point.
    /// </summary>
    /// <param name="actual">The reached points.</param>
    /// <param name="max">The points that can be reached.</param>
    public void Set(int actual, int max)
    {
        this.Set(actual, max, max);
    }

    /// <summary>
    /// Shows the reached points and the points that can be reached on a bar of the total cells.
    /// </summary>
    /// <param name="actual">The reached points.</param>
    /// <param name="max">The points that can be reached.</param>
    /// <param name="total">The number of cells.</param>
    public void Set(int actual, int max, int total)
    {
        this.Total = Mathf.Max(0, total);
        this.Max = Mathf.Clamp(max, 0, this.Total);
        this.Actual = Mathf.Clamp(actual, 0, this.Max);

        this.EnsureCells(this.Total);

        for (int i = 0; i < this.cells.Count; i++)
        {
            UISprite cell = this.cells[i];
            string spriteName = this.GetCellSprite(i);
            bool isVisible = i < this.Total && !string.IsNullOrEmpty(spriteName);

            cell.gameObject.SetActive(isVisible);
            if (isVisible)
            {
                cell.spriteName = spriteName;
            }
        }
    }

    private string GetCellSprite(int index)
    {
        if (index < this.Actual)
        {
            return this.filledCellSprite;
        }

        return index < this.Max ? this.emptyCellSprite : this.lockedCellSprite;
    }

    private void EnsureCells(int count)
    {
        // Cells taken off the bar (the training points view moves them away as weights) or destroyed are no longer
        // its cells.
        this.cells.RemoveAll(cell => cell == null || cell.transform.parent != this.transform);
        if (this.cellPrefab == null)
        {
            return;
        }

        while (this.cells.Count < count)
        {
            GameObject cellObject = NGUITools.AddChild(this.gameObject, this.cellPrefab.gameObject);
            cellObject.transform.localPosition = new Vector3(this.cells.Count * this.cellsOffset, 0f, 0f);
            this.cells.Add(cellObject.GetComponent<UISprite>());
        }
    }
}
