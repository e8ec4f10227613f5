// Stand-in for NGUI's UIScrollView (a panel's content the user drags; keeps the drag amount).
using UnityEngine;

/// <summary>
/// Content of a clipped panel that the user drags; keeps how far it is scrolled (0..1 on each axis).
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private UIPanel scrollPanel;

    private bool isPressed;

    /// <summary>
    /// The horizontal and vertical scroll amount, each from 0 to 1.
    /// </summary>
    public Vector2 dragAmount { get; private set; }

    /// <summary>
    /// The panel that clips the content.
    /// </summary>
    public UIPanel panel
    {
        get
        {
            if (this.scrollPanel == null)
            {
                this.scrollPanel = this.GetComponent<UIPanel>();
            }

            return this.scrollPanel;
        }
    }

    /// <summary>
    /// Whether the content is being pressed (dragged).
    /// </summary>
    public bool isDragging
    {
        get { return this.isPressed; }
    }

    /// <summary>
    /// Starts or ends a press on the content.
    /// </summary>
    public void Press(bool pressed)
    {
        this.isPressed = pressed;
    }

    /// <summary>
    /// Scrolls back to the start.
    /// </summary>
    public void ResetPosition()
    {
        this.SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// Keeps the content inside the panel; answers whether it had to move.
    /// </summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Vector2 clamped = new Vector2(Mathf.Clamp01(this.dragAmount.x), Mathf.Clamp01(this.dragAmount.y));
        bool moved = clamped != this.dragAmount;
        this.dragAmount = clamped;
        return moved;
    }

    /// <summary>
    /// Scrolls to the given amounts (0..1 on each axis).
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        this.dragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
    }

    /// <summary>
    /// Re-applies the current scroll amounts after the content changed.
    /// </summary>
    public void UpdatePosition()
    {
        this.SetDragAmount(this.dragAmount.x, this.dragAmount.y, false);
    }
}
