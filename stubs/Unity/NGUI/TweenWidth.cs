// Stand-in for NGUI's TweenWidth (tweens a widget's width).
using UnityEngine;

/// <summary>
/// Tweens the width of the widget on its object.
/// </summary>
public class TweenWidth : UITweener
{
    public int from = 100;

    public int to = 100;

    private UIWidget widget;

    /// <summary>
    /// The widget's current width.
    /// </summary>
    public int value
    {
        get { return this.Widget != null ? this.Widget.width : 0; }
        set
        {
            if (this.Widget != null)
            {
                this.Widget.width = value;
            }
        }
    }

    private UIWidget Widget
    {
        get
        {
            if (this.widget == null)
            {
                this.widget = this.GetComponent<UIWidget>();
            }

            return this.widget;
        }
    }

    /// <summary>
    /// Tweens the widget's width from its current value to the given one.
    /// </summary>
    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = UITweener.Begin<TweenWidth>(widget.gameObject, duration);
        comp.widget = widget;
        comp.from = widget.width;
        comp.to = width;
        comp.StartPlaying();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.value = Mathf.RoundToInt(Mathf.Lerp(this.from, this.to, factor));
    }
}
