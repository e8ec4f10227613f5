using System.Collections;
using UnityEngine;

/// <summary>
/// Lays out again the tables and grids of a view whose parts changed size, innermost first, so an
/// outer table measures its inner ones after they were laid out.
/// </summary>
public sealed class RepositionController : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Tables to lay out, innermost first.")]
    private UITable[] tables = new UITable[0];

    [SerializeField]
    [Tooltip("Grids to lay out, before the tables.")]
    private UIGrid[] grids = new UIGrid[0];

    /// <summary>
    /// Lays the tables and grids out.
    /// </summary>
    /// <param name="isImmediate">True to lay them out now, false to wait for the end of the frame, when the labels have their new sizes.</param>
    public void Reposition(bool isImmediate)
    {
        if (isImmediate || !this.gameObject.activeInHierarchy)
        {
            this.RepositionAll();
        }
        else
        {
            StartCoroutine(this.RepositionNextFrame());
        }
    }

    private IEnumerator RepositionNextFrame()
    {
        yield return null;
        this.RepositionAll();
    }

    private void RepositionAll()
    {
        foreach (UIGrid grid in this.grids)
        {
            if (grid != null)
            {
                grid.Reposition();
            }
        }

        foreach (UITable table in this.tables)
        {
            if (table != null)
            {
                table.Reposition();
            }
        }
    }
}
