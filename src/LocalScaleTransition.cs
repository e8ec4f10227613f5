using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an object by scaling it from its hidden to its shown local scale, and hides it the other
/// way.
/// </summary>
public sealed class LocalScaleTransition : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that scales; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Local scale of the shown object.")]
    private Vector3 shownScale = Vector3.one;

    [SerializeField]
    [Tooltip("Local scale of the hidden object.")]
    private Vector3 hiddenScale = Vector3.zero;

    [SerializeField]
    [Tooltip("Seconds the scaling takes.")]
    private float duration = 0.3f;

    private Coroutine transition;

    /// <summary>
    /// Gets a value indicating whether the object is shown or on its way to be.
    /// </summary>
    public bool IsVisible { get; private set; }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Scales the object to its shown scale.
    /// </summary>
    /// <param name="immediately">True to set the scale at once, false to scale it over time.</param>
    public void Show(bool immediately)
    {
        this.IsVisible = true;
        this.ScaleTo(this.shownScale, immediately);
    }

    /// <summary>
    /// Scales the object to its hidden scale.
    /// </summary>
    /// <param name="immediately">True to set the scale at once, false to scale it over time.</param>
    public void Hide(bool immediately)
    {
        this.IsVisible = false;
        this.ScaleTo(this.hiddenScale, immediately);
    }

    private void ScaleTo(Vector3 scale, bool immediately)
    {
        if (this.transition != null)
        {
            StopCoroutine(this.transition);
            this.transition = null;
        }

        if (immediately || this.duration <= 0f || !this.gameObject.activeInHierarchy)
        {
            this.Target.localScale = scale;
            return;
        }

        this.transition = StartCoroutine(this.Scale(scale));
    }

    private IEnumerator Scale(Vector3 scale)
    {
        Vector3 start = this.Target.localScale;
        for (float time = 0f; time < this.duration; time += Time.deltaTime)
        {
            this.Target.localScale = Vector3.Lerp(start, scale, Mathf.SmoothStep(0f, 1f, time / this.duration));
            yield return null;
        }

        this.Target.localScale = scale;
        this.transition = null;
    }
}
