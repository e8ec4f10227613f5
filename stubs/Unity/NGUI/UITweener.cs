// Stand-in for NGUI's UITweener (the base of NGUI tweens; a played tween jumps to its end and raises onFinished).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of NGUI tweens. A played tween takes its end value at once and raises onFinished on its next frame.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// The easing curve.
    /// </summary>
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    /// <summary>
    /// Whether the tween plays once, loops or goes back and forth.
    /// </summary>
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>
    /// The tween whose onFinished is being raised.
    /// </summary>
    public static UITweener current;

    public Method method = Method.Linear;

    public Style style = Style.Once;

    public float delay;

    public float duration = 1f;

    /// <summary>
    /// Raised when the tween has reached its end.
    /// </summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool forward = true;

    private bool finishPending;

    /// <summary>
    /// How far the tween is, from 0 (start) to 1 (end).
    /// </summary>
    public float tweenFactor { get; private set; }

    /// <summary>
    /// Adds (or reuses) the tween of the type on the object and plays it forward over the duration.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }

        comp.style = Style.Once;
        comp.duration = duration;
        comp.forward = true;
        comp.tweenFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    /// <summary>
    /// Plays the tween towards its end.
    /// </summary>
    public void PlayForward()
    {
        this.Play(true);
    }

    /// <summary>
    /// Plays the tween towards its start.
    /// </summary>
    public void PlayReverse()
    {
        this.Play(false);
    }

    /// <summary>
    /// Plays the tween in the given direction: it takes that end's value now and finishes on its next frame.
    /// </summary>
    public void Play(bool forward)
    {
        this.forward = forward;
        this.enabled = true;
        this.Sample(forward ? 1f : 0f, false);
        this.finishPending = true;
    }

    /// <summary>
    /// Puts the tween back to its start.
    /// </summary>
    public void ResetToBeginning()
    {
        this.Sample(this.forward ? 0f : 1f, false);
    }

    /// <summary>
    /// Applies the value at the given factor (0..1).
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        this.tweenFactor = Mathf.Clamp01(factor);
        this.OnUpdate(this.tweenFactor, isFinished);
    }

    /// <summary>
    /// Applies the tweened value for the factor.
    /// </summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Applies the end value when the tween is begun with no duration; otherwise the tween plays.
    /// </summary>
    protected void StartPlaying()
    {
        if (this.duration <= 0f)
        {
            this.Sample(1f, true);
            this.enabled = false;
            return;
        }

        this.Play(true);
    }

    private void Update()
    {
        if (!this.finishPending)
        {
            return;
        }

        this.finishPending = false;
        this.Sample(this.forward ? 1f : 0f, true);
        this.enabled = false;
        UITweener previous = current;
        current = this;
        EventDelegate.Execute(this.onFinished);
        current = previous;
    }
}
