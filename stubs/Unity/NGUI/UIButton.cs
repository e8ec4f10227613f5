// Stand-in for NGUI's UIButton (a clickable button: raises onClick while enabled).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button: raises onClick when clicked while it is enabled.
/// </summary>
public class UIButton : UIButtonColor
{
    /// <summary>
    /// The button whose onClick is being raised.
    /// </summary>
    public static UIButton current;

    /// <summary>
    /// Raised when the button is clicked.
    /// </summary>
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]

    private bool buttonEnabled = true;

    /// <summary>
    /// Whether the button answers clicks.
    /// </summary>
    public virtual bool isEnabled
    {
        get { return this.enabled && this.buttonEnabled; }
        set { this.buttonEnabled = value; }
    }

    /// <summary>
    /// A click (NGUI sends OnClick to the clicked object) raises onClick while the button is enabled.
    /// </summary>
    protected virtual void OnClick()
    {
        if (current == null && this.isEnabled)
        {
            current = this;
            EventDelegate.Execute(this.onClick);
            current = null;
        }
    }
}
