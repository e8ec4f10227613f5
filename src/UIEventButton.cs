using System;
using UnityEngine;

/// <summary>
/// NGUI button that raises a plain C# event when it is clicked; views subscribe to
/// <see cref="Click"/> instead of wiring NGUI's inspector callbacks.
/// </summary>
public class UIEventButton : UIButton
{
    /// <summary>
    /// Raised when the enabled button is clicked.
    /// </summary>
    public event Action Click;

    /// <summary>
    /// NGUI sends OnClick to the button's object when the widget is tapped; a disabled button
    /// stays silent. The button's inspector callbacks run first, as NGUI runs them.
    /// </summary>
    protected override void OnClick()
    {
        if (!this.isEnabled)
        {
            return;
        }

        base.OnClick();

        Action handler = this.Click;
        if (handler != null)
        {
            handler();
        }
    }
}
