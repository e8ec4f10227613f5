/*
 * Tab page holding a scrollable grid. Setup parents the given items into the grid and keeps an
 * optional item to focus on. After Setup or on selection, the grid's reposition scrolls to that
 * item, or back to the start when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScrollListPage : UITabPage
{
    [SerializeField]
    private UIGrid content;

    [SerializeField]
    private UIPanel contentClipPanel;

    private Transform itemToFocus;

    public void Setup(string name, string iconName, IEnumerable<Transform> items, Transform itemToFocus = null)
    {
        base.Setup(name, iconName);

        UIPanel contentPanel = NGUITools.FindInParents<UIPanel>(contentClipPanel.transform.parent.gameObject);
        // The clip panel's depth is set one above the nearest UIPanel found from its parent
        // upward, so it draws above that panel.
        contentClipPanel.depth = contentPanel.depth + 1;

        foreach (Transform item in items)
        {
            AddItem(item);
        }

        this.itemToFocus = itemToFocus;

        FocusOnItem(itemToFocus);
    }

    public override void SetSelected(bool isSelected)
    {
        base.SetSelected(isSelected);

        if (isSelected)
        {
            FocusOnItem(this.itemToFocus);
        }
    }

    public virtual void Clear()
    {
        this.content.transform.DestroyChildren();
    }

    private void FocusOnItem(Transform item)
    {
        if (this.content != null)
        {
            // The callback is set before Reposition so the scroll uses the laid-out positions; it
            // replaces any earlier callback.
            this.content.onReposition = () => ContentRepositionEventHandler(item);
            this.content.Reposition();
        }
    }

    private void AddItem(Transform item)
    {
        item.transform.parent = this.content.transform;
        item.localPosition = Vector3.zero;
        item.rotation = Quaternion.identity;
        item.localScale = Vector3.one;
    }

    private void ContentRepositionEventHandler(Transform item)
    {
        UIScrollView scrollView = this.contentClipPanel.GetComponent<UIScrollView>();

        const float offset = 10;

        if (item != null)
        {
            scrollView.ScrollItemToVerticalCenter(item, offset);
        }
        else
        {
            // Without a focus item, the drag amount goes to (0, 0), the start of the scroll range.
            scrollView.SetDragAmount(0, 0, false);
        }
    }
}
