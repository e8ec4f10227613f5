using System.Collections;
using UnityEngine;

/// <summary>
/// Draws the eye to a control now and then: while started, the control jumps up and lands again
/// once every period.
/// </summary>
public sealed class UIPeriodicalControlAnimation : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that jumps; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Seconds between the starts of two jumps.")]
    private float period = 3f;

    [SerializeField]
    [Tooltip("Seconds of one jump.")]
    private float jumpDuration = 0.5f;

    [SerializeField]
    [Tooltip("Height of the jump in local units.")]
    private float jumpHeight = 20f;

    private Vector3 initialPosition;
    private Coroutine playing;

    /// <summary>
    /// Gets a value indicating whether the animation is started.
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
    /// Starts the jumps; starting again keeps the current jumps.
    /// </summary>
    /// <param name="isImmediately">True to jump at once, false to wait for a period first.</param>
    public void StartAnimation(bool isImmediately)
    {
        if (this.playing != null || !this.gameObject.activeInHierarchy)
        {
            return;
        }

        this.initialPosition = this.Target.localPosition;
        this.playing = StartCoroutine(this.Jumps(isImmediately));
    }

    /// <summary>
    /// Stops the jumps and puts the control back in its place.
    /// </summary>
    public void Stop()
    {
        if (this.playing == null)
        {
            return;
        }

        StopCoroutine(this.playing);
        this.playing = null;
        this.Target.localPosition = this.initialPosition;
    }

    private void OnDisable()
    {
        this.Stop();
    }

    private IEnumerator Jumps(bool isImmediately)
    {
        if (!isImmediately)
        {
            yield return new WaitForSeconds(this.period);
        }

        while (true)
        {
            for (float time = 0f; time < this.jumpDuration; time += Time.deltaTime)
            {
                float height = this.jumpHeight * Mathf.Sin(time / this.jumpDuration * Mathf.PI);
                this.Target.localPosition = this.initialPosition + Vector3.up * height;
                yield return null;
            }

            this.Target.localPosition = this.initialPosition;
            yield return new WaitForSeconds(Mathf.Max(0f, this.period - this.jumpDuration));
        }
    }
}
