using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Slides an element of the interface between its shown and its hidden place, for example a
/// panel that comes in from the edge of the screen.
/// </summary>
public sealed class UITransition : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that slides; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Local position of the shown element.")]
    private Vector3 shownPosition;

    [SerializeField]
    [Tooltip("Local position of the hidden element.")]
    private Vector3 hiddenPosition;

    [SerializeField]
    [Tooltip("Seconds the slide takes.")]
    private float animDuration = 0.3f;

    [SerializeField]
    [Tooltip("Value indicating whether the hidden element is also deactivated.")]
    private bool deactivateWhenHidden;

    private Coroutine transition;

    /// <summary>
    /// Raised when the element has come to its shown place.
    /// </summary>
    public event Action Shown;

    /// <summary>
    /// Raised when the element has come to its hidden place.
    /// </summary>
    public event Action Hidden;

    /// <summary>
    /// Gets a value indicating whether the element is shown or on its way in.
    /// </summary>
    public bool IsVisible { get; private set; }

    /// <summary>
    /// Gets the seconds the slide takes.
    /// </summary>
    public float AnimDuration
    {
        get { return this.animDuration; }
    }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Brings the element to its shown place.
    /// </summary>
    /// <param name="immediately">True to put it there at once, false to slide it.</param>
    public void Show(bool immediately)
    {
        this.IsVisible = true;
        this.Target.gameObject.SetActive(true);
        this.Move(this.shownPosition, immediately, this.OnShown);
    }

    /// <summary>
    /// Takes the element to its hidden place.
    /// </summary>
    /// <param name="immediately">True to put it there at once, false to slide it.</param>
    public void Hide(bool immediately)
    {
        this.IsVisible = false;
        this.Move(this.hiddenPosition, immediately, this.OnHidden);
    }

    private void Move(Vector3 destination, bool immediately, Action onArrived)
    {
        if (this.transition != null)
        {
            StopCoroutine(this.transition);
            this.transition = null;
        }

        if (immediately || this.animDuration <= 0f || !this.gameObject.activeInHierarchy)
        {
            this.Target.localPosition = destination;
            onArrived();
            return;
        }

        this.transition = StartCoroutine(this.Slide(destination, onArrived));
    }

    private IEnumerator Slide(Vector3 destination, Action onArrived)
    {
        Vector3 start = this.Target.localPosition;
        for (float time = 0f; time < this.animDuration; time += Time.deltaTime)
        {
            float progress = Mathf.SmoothStep(0f, 1f, time / this.animDuration);
            this.Target.localPosition = Vector3.Lerp(start, destination, progress);
            yield return null;
        }

        this.Target.localPosition = destination;
        this.transition = null;
        onArrived();
    }

    private void OnShown()
    {
        Action handler = this.Shown;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnHidden()
    {
        if (this.deactivateWhenHidden && this.target != null)
        {
            this.target.gameObject.SetActive(false);
        }

        Action handler = this.Hidden;
        if (handler != null)
        {
            handler();
        }
    }
}
