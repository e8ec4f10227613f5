using System.Collections;
using UnityEngine;

/// <summary>
/// Flashes the whole screen: a full-screen widget lights up at once and fades out.
/// </summary>
public sealed class ScreenFlash : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Full-screen widget that lights up.")]
    private UIWidget flashWidget;

    [SerializeField]
    [Tooltip("Color of the default flash.")]
    private Color defaultColor = Color.white;

    [SerializeField]
    [Tooltip("Seconds the default flash takes to fade out.")]
    private float defaultDuration = 0.3f;

    [SerializeField]
    [Tooltip("Color of this flash.")]
    private Color color = Color.white;

    [SerializeField]
    [Tooltip("Seconds this flash takes to fade out.")]
    private float duration = 0.5f;

    private Coroutine flashing;

    /// <summary>
    /// Gets a value indicating whether a flash is fading out.
    /// </summary>
    public bool IsFlashing
    {
        get { return this.flashing != null; }
    }

    /// <summary>
    /// Lights the screen up and fades it out again.
    /// </summary>
    /// <param name="isDefault">True for the default flash, false for this flash's own color and duration.</param>
    public void Flash(bool isDefault)
    {
        if (this.flashWidget == null)
        {
            return;
        }

        if (this.flashing != null)
        {
            StopCoroutine(this.flashing);
            this.flashing = null;
        }

        this.flashWidget.color = isDefault ? this.defaultColor : this.color;
        this.flashWidget.alpha = 1f;
        this.flashWidget.gameObject.SetActive(true);

        float fadeDuration = isDefault ? this.defaultDuration : this.duration;
        if (fadeDuration > 0f && this.gameObject.activeInHierarchy)
        {
            this.flashing = StartCoroutine(this.FadeOut(fadeDuration));
        }
        else
        {
            this.EndFlash();
        }
    }

    private IEnumerator FadeOut(float fadeDuration)
    {
        for (float time = 0f; time < fadeDuration; time += Time.deltaTime)
        {
            this.flashWidget.alpha = 1f - time / fadeDuration;
            yield return null;
        }

        this.flashing = null;
        this.EndFlash();
    }

    private void EndFlash()
    {
        this.flashWidget.alpha = 0f;
        this.flashWidget.gameObject.SetActive(false);
    }
}
