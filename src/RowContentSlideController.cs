using UnityEngine;

/// <summary>
/// Pages through the rows of a row grid with a left and a right button, a window of rows at a
/// time, by moving the grid's scroll view.
/// </summary>
public sealed class RowContentSlideController : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Grid whose rows are paged through.")]
    private RowGridView grid;

    [SerializeField]
    [Tooltip("Scroll view that shows the grid.")]
    private UIScrollView scrollView;

    [SerializeField]
    [Tooltip("Button that shows the previous rows.")]
    private UIEventButton leftButton;

    [SerializeField]
    [Tooltip("Button that shows the next rows.")]
    private UIEventButton rightButton;

    private int firstVisibleRow;
    private int lastFirstRow;
    private int rowsPerPage = 1;

    /// <summary>
    /// Gets the index of the first row seen through the window.
    /// </summary>
    public int FirstVisibleRow
    {
        get { return this.firstVisibleRow; }
    }

    private void Awake()
    {
        if (this.leftButton != null)
        {
            this.leftButton.Click += this.LeftButton_Click;
        }

        if (this.rightButton != null)
        {
            this.rightButton.Click += this.RightButton_Click;
        }
    }

    /// <summary>
    /// Measures the grid again (rows, row width and window width), keeps the current row in
    /// range and updates the buttons.
    /// </summary>
    public void UpdateControlValues()
    {
        if (this.grid == null)
        {
            return;
        }

        this.rowsPerPage = this.grid.VisibleRowsCount;
        this.lastFirstRow = Mathf.Max(0, this.grid.RowsCount - this.rowsPerPage);
        this.firstVisibleRow = Mathf.Clamp(this.firstVisibleRow, 0, this.lastFirstRow);
        this.UpdateButtons();
    }

    /// <summary>
    /// Shows the first rows again.
    /// </summary>
    public void ResetPosition()
    {
        this.firstVisibleRow = 0;
        this.ApplyPosition();
    }

    private void Slide(int rowsDelta)
    {
        this.firstVisibleRow = Mathf.Clamp(this.firstVisibleRow + rowsDelta, 0, this.lastFirstRow);
        this.ApplyPosition();
    }

    private void ApplyPosition()
    {
        if (this.scrollView != null)
        {
            float amount = this.lastFirstRow > 0 ? (float)this.firstVisibleRow / this.lastFirstRow : 0f;
            this.scrollView.SetDragAmount(amount, 0f, false);
        }

        this.UpdateButtons();
    }

    private void UpdateButtons()
    {
        if (this.leftButton != null)
        {
            this.leftButton.isEnabled = this.firstVisibleRow > 0;
        }

        if (this.rightButton != null)
        {
            this.rightButton.isEnabled = this.firstVisibleRow < this.lastFirstRow;
        }
    }

    private void LeftButton_Click()
    {
        this.Slide(-this.rowsPerPage);
    }

    private void RightButton_Click()
    {
        this.Slide(this.rowsPerPage);
    }
}
