using System.Collections;
using UnityEngine;

/// <summary>
/// Object of the scene that appears by growing from nothing to its size, or at once, and
/// disappears at once.
/// </summary>
public sealed class AnimatedAppearingGameObject : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Object that appears; this object when empty.")]
    private GameObject target;

    [SerializeField]
    [Tooltip("Seconds the appearing takes.")]
    private float appearingDuration = 0.6f;

    private Vector3 fullScale;
    private bool isFullScaleKnown;
    private Coroutine appearing;

    private GameObject Target
    {
        get { return this.target != null ? this.target : this.gameObject; }
    }

    /// <summary>
    /// Makes the object appear.
    /// </summary>
    /// <param name="isAnimated">True to let it grow, false to show it at once.</param>
    public void Show(bool isAnimated)
    {
        this.RememberFullScale();
        this.StopAppearing();
        this.Target.SetActive(true);

        if (isAnimated && this.appearingDuration > 0f && this.gameObject.activeInHierarchy)
        {
            this.appearing = StartCoroutine(this.Appear());
        }
        else
        {
            this.Target.transform.localScale = this.fullScale;
        }
    }

    /// <summary>
    /// Makes the object disappear at once.
    /// </summary>
    public void Hide()
    {
        this.RememberFullScale();
        this.StopAppearing();
        this.Target.transform.localScale = this.fullScale;
        this.Target.SetActive(false);
    }

    private void RememberFullScale()
    {
        if (!this.isFullScaleKnown)
        {
            this.fullScale = this.Target.transform.localScale;
            this.isFullScaleKnown = true;
        }
    }

    private void StopAppearing()
    {
        if (this.appearing != null)
        {
            StopCoroutine(this.appearing);
            this.appearing = null;
        }
    }

    private IEnumerator Appear()
    {
        Transform targetTransform = this.Target.transform;
        for (float time = 0f; time < this.appearingDuration; time += Time.deltaTime)
        {
            targetTransform.localScale = this.fullScale * Mathf.SmoothStep(0f, 1f, time / this.appearingDuration);
            yield return null;
        }

        targetTransform.localScale = this.fullScale;
        this.appearing = null;
    }
}
