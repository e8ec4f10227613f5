/*
 * Lays out child transforms in rows of at most maxRowLength cells. Each row is centred on x = 0,
 * rows stack downward by cellHeight, and pivot sets the column's vertical anchor. Children are
 * sorted by name, so their names decide their cells. Inactive children are skipped unless
 * isLayoutIncative is set, and a maxRowLength of 0 puts every cell in one row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Grid-like layout system which arranges cells into the column.
/// Cells are repositioned equally along x and y-axis.
/// Each cell is repositioned to the grid position.
/// Grid position is calculated from index of the cell.
/// Not supporting any kind of scaling!
/// </summary>
public sealed class UISingleLineGridsColumn : UILayout
{
#pragma warning disable 0649
    [SerializeField, Tooltip("Maximal number of cells in each grid.")]
    private int maxRowLength;

    [Tooltip("Width of the grid cell.")]
    [SerializeField]
    private float cellWidth;

    [Tooltip("Height of the grid cell.")]
    [SerializeField]
    private float cellHeight;

    [SerializeField, Tooltip("Value indicating whether the disabled items should be laid out.")]
    private bool isLayoutIncative; 
#pragma warning restore

    [SerializeField, Tooltip("Value indicating where the pivot of column is situated.")]
    private GridsColumnPivot pivot = GridsColumnPivot.Top;

    /// <summary>
    /// Repositions cells to their initial positions.
    /// </summary>
    [ContextMenu("Reposition")]
    public override void Reposition()
    {
        IList<Transform> children = this.GetChildren();
        int rowsCount = this.GetRowsCount(children.Count);
        // One vertical offset is computed for the whole column and added to each cell's row
        // offset.
        float pivotOffsetY = this.GetPivotOffsetY(rowsCount);
        
        for (int i = 0; i < children.Count; i++) {
            Transform child = children[i];
            Vector2 cellCenterPoint = this.GetCellCenter(i, rowsCount, children.Count);
            child.localPosition = new Vector3(cellCenterPoint.x, pivotOffsetY + cellCenterPoint.y, child.localPosition.z);
        }

        this.OnRepositioned();
    }

    private IList<Transform> GetChildren()
    {
        Transform[] childTransforms = this.transform.GetFirstGenerationChildren();
        // Ordinal name order makes placement independent of hierarchy order; for example, "Item10"
        // sorts before "Item2".
        Array.Sort(
            childTransforms, 
            (Transform child1, Transform child2) => String.Compare(child1.name, child2.name, StringComparison.Ordinal));

        if (this.isLayoutIncative) {
            return childTransforms;
        }

        var result = new List<Transform>(childTransforms.Length);
        for (int i = 0; i < childTransforms.Length; i++) {
            Transform childTransform = childTransforms[i];
            if (childTransform.gameObject.activeSelf) {
                result.Add(childTransform);
            }
        }

        return result;
    }

    private int GetRowsCount(int cellsCount)
    {
        if (this.maxRowLength == 0) {
            return 1;
        }

        // Ceiling division: 7 cells with maxRowLength 3 give 2 + 1 = 3 rows.
        return cellsCount / this.maxRowLength + ((cellsCount % this.maxRowLength == 0) ? 0 : 1);
    }

    private Vector2 GetCellCenter(int cellIndex, int rowsCount, int cellsCount)
    {
        float offsetX = this.GetOffsetX(cellIndex, rowsCount, cellsCount);
        // With one row, y stays 0. This also keeps GetOffsetY, which divides by maxRowLength, from
        // running when maxRowLength is 0, because that case always yields one row.
        float offsetY = rowsCount == 1 ? 0 : (this.GetOffsetY(cellIndex));
        return new Vector2(offsetX, offsetY);
    }

    private float GetOffsetX(int cellIndex, int rowsCount, int cellsCount)
    {
        int containingRowLength = this.GetContainingRowLength(cellIndex, rowsCount, cellsCount);
        // Centres the row. For 3 cells, maxOffset is 1.5, so cells land at −1.5w + 0.5w = −w, then
        // 0, then w. For 2 cells, maxOffset is 0.5, giving −0.5w and 0.5w.
        float maxOffset = containingRowLength % 2 == 0 ? (containingRowLength / 2f - 0.5f) : (containingRowLength / 2f);
        float initialOffset = -maxOffset * cellWidth;

        int cellIndexInRow = this.maxRowLength == 0 ? cellIndex : cellIndex % this.maxRowLength;
        return initialOffset + (cellWidth * cellIndexInRow) + ((cellWidth / 2) * (containingRowLength % 2));
    }

    private float GetOffsetY(int cellIndex)
    {
        var rowIndex = cellIndex / this.maxRowLength;
        return -this.cellHeight * rowIndex;
    }

    private int GetContainingRowLength(int cellIndex, int rowsCount, int cellsCount)
    {
        if (this.maxRowLength == 0) {
            return cellsCount;
        }

        int cellRowIndex = cellIndex / maxRowLength;
        if (cellRowIndex == rowsCount - 1) {
            // Only the last row can be short: 7 cells in rows of 3 leave 1 cell there, while an
            // exact multiple gives a full last row.
            return cellsCount % maxRowLength > 0 ? cellsCount % maxRowLength : maxRowLength;
        }

        return this.maxRowLength;
    }

    private float GetPivotOffsetY(int rowsCount)
    {
        // Top puts the first row's centre at −h/2. Center with 3 rows shifts by h, so the rows sit
        // at h, 0 and −h. Bottom with 3 rows shifts by 2.5h, so the rows sit at 2.5h, 1.5h and
        // 0.5h.
        switch (this.pivot) {
            case GridsColumnPivot.Top:
                return -this.cellHeight / 2;
            case GridsColumnPivot.Center:
                return this.cellHeight * (rowsCount - 1) / 2;
            case GridsColumnPivot.Bottom:
                return this.cellHeight * rowsCount - this.cellHeight / 2;
        }

        // Any value outside the three members leaves the column unshifted; for example, a
        // serialized 0, since the enum starts at 1.
        return 0;
    }

    private enum GridsColumnPivot
    {
        Top = 1,
        Center,
        Bottom
    }
}
