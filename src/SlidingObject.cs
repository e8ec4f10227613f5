using System.Collections;
using UnityEngine;

/// <summary>
/// Object that slides in from its hidden place and out again, such as a row of buttons; the
/// hidden object is deactivated.
/// </summary>
public sealed class SlidingObject : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that slides; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Local position of the shown object.")]
    private Vector3 shownPosition;

    [SerializeField]
    [Tooltip("Local position of the hidden object.")]
    private Vector3 hiddenPosition;

    [SerializeField]
    [Tooltip("Seconds the slide takes.")]
    private float duration = 0.3f;

    private Coroutine sliding;

    /// <summary>
    /// Gets a value indicating whether the object is shown or on its way in.
    /// </summary>
    public bool IsShown { get; private set; }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Slides the object in.
    /// </summary>
    /// <param name="immediately">True to put it in place at once.</param>
    public void Show(bool immediately)
    {
        this.IsShown = true;
        this.Target.gameObject.SetActive(true);
        this.SlideTo(this.shownPosition, immediately);
    }

    /// <summary>
    /// Slides the object out.
    /// </summary>
    /// <param name="immediately">True to take it away at once.</param>
    public void Hide(bool immediately)
    {
        this.IsShown = false;
        this.SlideTo(this.hiddenPosition, immediately);
    }

    private void SlideTo(Vector3 destination, bool immediately)
    {
        if (this.sliding != null)
        {
            StopCoroutine(this.sliding);
            this.sliding = null;
        }

        if (immediately || this.duration <= 0f || !this.gameObject.activeInHierarchy)
        {
            this.Arrive(destination);
            return;
        }

        this.sliding = StartCoroutine(this.Slide(destination));
    }

    private IEnumerator Slide(Vector3 destination)
    {
        Vector3 start = this.Target.localPosition;
        for (float time = 0f; time < this.duration; time += Time.deltaTime)
        {
            this.Target.localPosition = Vector3.Lerp(start, destination, Mathf.SmoothStep(0f, 1f, time / this.duration));
            yield return null;
        }

        this.sliding = null;
        this.Arrive(destination);
    }

    private void Arrive(Vector3 destination)
    {
        this.Target.localPosition = destination;
        if (!this.IsShown && this.target != null)
        {
            this.target.gameObject.SetActive(false);
        }
    }
}
