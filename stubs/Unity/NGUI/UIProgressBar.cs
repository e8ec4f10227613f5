// Stand-in for NGUI's UIProgressBar (keeps a 0..1 value and raises onChange when it changes).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar filled from 0 to 1: keeps its value, sizes its foreground widget and raises onChange on a change.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    /// <summary>
    /// The bar whose onChange is being raised.
    /// </summary>
    public static UIProgressBar current;

    /// <summary>
    /// The widget showing the filled part.
    /// </summary>
    public UIWidget foregroundWidget;

    /// <summary>
    /// Raised after the value has changed.
    /// </summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]

    private float barValue = 1f;

    /// <summary>
    /// The filled part, from 0 to 1; setting a new value raises onChange.
    /// </summary>
    public float value
    {
        get { return this.barValue; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (this.barValue == clamped)
            {
                return;
            }

            this.barValue = clamped;
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(this.onChange);
            current = previous;
        }
    }
}
