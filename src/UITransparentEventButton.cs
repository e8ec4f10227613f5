using System;
using UnityEngine;

/// <summary>
/// Invisible click area (a collider without any widget to tint) that raises a plain C# event when
/// it is tapped, for example the fade panel behind the pop-ups.
/// </summary>
public class UITransparentEventButton : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Value indicating whether the button reacts to taps.")]
    private bool isEnabled = true;

    /// <summary>
    /// Raised when the enabled button is tapped.
    /// </summary>
    public event Action Click;

    /// <summary>
    /// Gets or sets a value indicating whether the button reacts to taps.
    /// </summary>
    public bool IsEnabled
    {
        get { return this.isEnabled; }
        set { this.isEnabled = value; }
    }

    /// <summary>
    /// NGUI sends OnClick to the object when its collider is tapped.
    /// </summary>
    private void OnClick()
    {
        if (!this.isEnabled || !this.enabled)
        {
            return;
        }

        Action handler = this.Click;
        if (handler != null)
        {
            handler();
        }
    }
}
