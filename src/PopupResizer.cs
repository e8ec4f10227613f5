/*
 * Fits the popup background to its contents. UpdatePopupHeight asks the table to reposition, and
 * once the table reports done, the height of its widget bounds plus the header height and the
 * bottom border becomes the popup height, with 350 as the minimum. Example: contents 200, header
 * 80 and border 24 give 304, which is raised to 350, while contents of 400 give 504.
 */
using UnityEngine;

public class PopupResizer : MonoBehaviour
{
    private const float WINDOW_MIN_SIZE = 350f;

    [SerializeField]
    private UIWidget popupWidget;

    [SerializeField]
    private UIWidget popupHeaderWidget;

    [SerializeField]
    private UITable contentsTable;

    [SerializeField]
    private float bottomBackgoundContentsTableBorderHeight = 24f;

    [ContextMenu("Resize")]
    public void UpdatePopupHeight()
    {
        // Assigned on every call, replacing any earlier onReposition callback on the table.
        contentsTable.onReposition = OnTableRepositionFinished;
        contentsTable.hideInactive = true;
        contentsTable.Reposition();
    }

    protected void UpdatePopupHeight(float contentsHeight)
    {
        float popupHeight = contentsHeight + popupHeaderWidget.height + bottomBackgoundContentsTableBorderHeight;

        if (popupHeight < WINDOW_MIN_SIZE)
        {
            popupHeight = WINDOW_MIN_SIZE;
        }

        // The cast truncates, so 504.7 becomes 504.
        popupWidget.height = (int)popupHeight;
    }

    private void OnTableRepositionFinished()
    {
        var widgetContentsBounds = NGUIMath.CalculateRelativeWidgetBounds(contentsTable.transform, false);
        var contentsHeight = widgetContentsBounds.size.y;

        UpdatePopupHeight(contentsHeight);
    }
}
