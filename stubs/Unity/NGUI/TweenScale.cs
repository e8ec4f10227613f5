// Stand-in for NGUI's TweenScale (tweens the local scale of an object).
using UnityEngine;

/// <summary>
/// Tweens the local scale of its object.
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;

    public Vector3 to = Vector3.one;

    /// <summary>
    /// The object's current local scale.
    /// </summary>
    public Vector3 value
    {
        get { return this.transform.localScale; }
        set { this.transform.localScale = value; }
    }

    /// <summary>
    /// Tweens the object's scale from its current value to the given one.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.StartPlaying();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.value = Vector3.Lerp(this.from, this.to, factor);
    }
}
