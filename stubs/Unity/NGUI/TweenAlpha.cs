// Stand-in for NGUI's TweenAlpha (tweens the alpha of a widget or panel).
using UnityEngine;

/// <summary>
/// Tweens the alpha of the widget or panel on its object (or the first one under it).
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    private UIRect target;

    /// <summary>
    /// The current alpha of the target.
    /// </summary>
    public float value
    {
        get
        {
            UIRect rect = this.Target;
            return rect != null ? rect.alpha : 1f;
        }

        set
        {
            UIRect rect = this.Target;
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    private UIRect Target
    {
        get
        {
            if (this.target == null)
            {
                this.target = this.GetComponent<UIRect>();
                if (this.target == null)
                {
                    this.target = this.GetComponentInChildren<UIRect>();
                }
            }

            return this.target;
        }
    }

    /// <summary>
    /// Tweens the object's alpha from its current value to the given one.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.StartPlaying();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.value = Mathf.Lerp(this.from, this.to, factor);
    }
}
