using UnityEngine;

/// <summary>
/// Helpers on NGUI scroll views and panels. Scroll positions are set as drag amounts (0 at the
/// start, 1 at the end of each axis), at once.
/// </summary>
public static class UIScrollViewExtensions
{
    /// <summary>
    /// Tells whether the whole content fits into the panel, so it needs no scrolling.
    /// </summary>
    public static bool IsFitScreen(this UIScrollView scrollView)
    {
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollView.transform, false);
        var panel = scrollView.panel;
        return bounds.size.x <= panel.width && bounds.size.y <= panel.height;
    }

    /// <summary>
    /// Ends a drag of the content and keeps it within its bounds, so it stays where it is.
    /// </summary>
    public static void StopScrolling(this UIScrollView scrollView)
    {
        scrollView.Press(false);
        scrollView.RestrictWithinBounds(true);
    }

    /// <summary>
    /// Scrolls so that the item is at the start of the panel.
    /// </summary>
    /// <param name="scrollView">The scroll view.</param>
    /// <param name="item">An item of the content.</param>
    /// <param name="springStrength">Strength of the scrolling spring; the scroll is made at once.</param>
    public static void ScrollItemToOrigin(this UIScrollView scrollView, Transform item, float springStrength)
    {
        var amount = GetDragAmount(scrollView, item, 0f);
        scrollView.SetDragAmount(amount.x, amount.y, false);
    }

    /// <summary>
    /// Scrolls so that the item of the given index is at the start of the panel.
    /// </summary>
    /// <param name="scrollView">The scroll view.</param>
    /// <param name="itemIndex">Index of the item among the content's items.</param>
    /// <param name="springStrength">Strength of the scrolling spring; the scroll is made at once.</param>
    public static void ScrollItemToOrigin(this UIScrollView scrollView, int itemIndex, float springStrength)
    {
        var items = GetItemsParent(scrollView);
        if (itemIndex <= 0 || itemIndex >= items.childCount)
        {
            scrollView.SetDragAmount(0f, 0f, false);
            return;
        }

        scrollView.ScrollItemToOrigin(items.GetChild(itemIndex), springStrength);
    }

    /// <summary>
    /// Scrolls vertically so that the item is in the middle of the panel.
    /// </summary>
    /// <param name="scrollView">The scroll view.</param>
    /// <param name="item">An item of the content.</param>
    /// <param name="offset">Distance the item is moved up from the middle.</param>
    public static void ScrollItemToVerticalCenter(this UIScrollView scrollView, Transform item, float offset)
    {
        var amount = GetDragAmount(scrollView, item, scrollView.panel.height * 0.5f - offset);
        scrollView.SetDragAmount(scrollView.dragAmount.x, amount.y, false);
    }

    /// <summary>
    /// Fixes the panel's clipping region where its anchors have put it, so it no longer follows
    /// them.
    /// </summary>
    public static void RemoveAnchors(this UIPanel panel)
    {
        panel.baseClipRegion = panel.finalClipRegion;
    }

    /// <summary>
    /// The items are the children of the content's grid or table, or else of the scroll view.
    /// </summary>
    private static Transform GetItemsParent(UIScrollView scrollView)
    {
        var grid = scrollView.GetComponentInChildren<UIGrid>();
        if (grid != null)
        {
            return grid.transform;
        }

        var table = scrollView.GetComponentInChildren<UITable>();
        return table != null ? table.transform : scrollView.transform;
    }

    /// <summary>
    /// Gets the drag amounts that put the item at the start of the panel, or the given distance
    /// below the start on the vertical axis. Horizontal content starts at its left side, vertical
    /// content at its top.
    /// </summary>
    private static Vector2 GetDragAmount(UIScrollView scrollView, Transform item, float verticalMargin)
    {
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollView.transform, false);
        var panel = scrollView.panel;
        var itemPosition = scrollView.transform.InverseTransformPoint(item.position);

        var scrollableWidth = bounds.size.x - panel.width;
        var scrollableHeight = bounds.size.y - panel.height;
        var x = scrollableWidth > 0f ? (itemPosition.x - (bounds.center.x - bounds.extents.x)) / scrollableWidth : 0f;
        var y = scrollableHeight > 0f ? ((bounds.center.y + bounds.extents.y) - itemPosition.y - verticalMargin) / scrollableHeight : 0f;
        return new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
    }
}
