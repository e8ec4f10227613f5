// Stand-in for NGUI's TweenTransform (tweens an object's position, rotation and scale towards another transform's).
using UnityEngine;

/// <summary>
/// Tweens its object's position, rotation and local scale from one transform's to another's.
/// </summary>
public class TweenTransform : UITweener
{
    public Transform from;

    public Transform to;

    private Vector3 startPosition;

    private Quaternion startRotation;

    private Vector3 startScale;

    /// <summary>
    /// Tweens the object from where it is to the given transform.
    /// </summary>
    public static TweenTransform Begin(GameObject go, float duration, Transform to)
    {
        return Begin(go, duration, null, to);
    }

    /// <summary>
    /// Tweens the object from the first transform (where it is, when null) to the second.
    /// </summary>
    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        Transform start = from != null ? from : go.transform;
        comp.startPosition = start.position;
        comp.startRotation = start.rotation;
        comp.startScale = start.localScale;
        comp.StartPlaying();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (this.to == null)
        {
            return;
        }

        Transform t = this.transform;
        t.position = Vector3.Lerp(this.startPosition, this.to.position, factor);
        t.rotation = Quaternion.Slerp(this.startRotation, this.to.rotation, factor);
        t.localScale = Vector3.Lerp(this.startScale, this.to.localScale, factor);
    }
}
