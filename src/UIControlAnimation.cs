using System.Collections;
using UnityEngine;

/// <summary>
/// Draws the eye to a control: while played, the control pulses (grows and shrinks) without end.
/// </summary>
public sealed class UIControlAnimation : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that pulses; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Seconds of one pulse.")]
    private float period = 1f;

    [SerializeField]
    [Tooltip("How much larger the control grows at the top of a pulse, 0.1 being ten percent.")]
    private float amplitude = 0.1f;

    private Vector3 initialScale;
    private Coroutine playing;

    /// <summary>
    /// Gets a value indicating whether the animation plays.
    /// </summary>
    public bool IsPlaying
    {
        get { return this.playing != null; }
    }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Starts the pulsing; playing again keeps the current pulsing.
    /// </summary>
    public void Play()
    {
        if (this.playing != null || !this.gameObject.activeInHierarchy)
        {
            return;
        }

        this.initialScale = this.Target.localScale;
        this.playing = StartCoroutine(this.Pulse());
    }

    /// <summary>
    /// Stops the pulsing and gives the control its size back.
    /// </summary>
    public void Stop()
    {
        if (this.playing == null)
        {
            return;
        }

        StopCoroutine(this.playing);
        this.playing = null;
        this.Target.localScale = this.initialScale;
    }

    private void OnDisable()
    {
        this.Stop();
    }

    private IEnumerator Pulse()
    {
        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            float phase = this.period > 0f ? (time % this.period) / this.period : 0f;
            float growth = this.amplitude * Mathf.Sin(phase * Mathf.PI);
            this.Target.localScale = this.initialScale * (1f + growth);
            yield return null;
        }
    }
}
