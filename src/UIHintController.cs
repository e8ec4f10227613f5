using System.Collections;
using UnityEngine;

/// <summary>
/// Shows short floating hints over the UI: a label appears, stays for a while, then fades out
/// while it rises, and is destroyed. Hints without a pivot appear in the middle of the screen, and
/// each one replaces the previous such hint.
/// </summary>
public sealed class UIHintController : Singleton<UIHintController>
{
    [SerializeField]
    [Tooltip("Label prefab that every hint is made from.")]
    private UILabel hintPrefab;

    [SerializeField]
    [Tooltip("Parent of the hints and the place of the hints that have no pivot.")]
    private Transform hintsRoot;

    [SerializeField]
    [Tooltip("Font size of the prefab; a hint with another size is scaled accordingly.")]
    private int defaultFontSize = 40;

    [SerializeField]
    [Tooltip("Seconds the hint stays fully visible.")]
    private float showingTime = 2f;

    [SerializeField]
    [Tooltip("Seconds the hint takes to appear.")]
    private float defaultAppearingTime = 0.2f;

    [SerializeField]
    [Tooltip("Seconds the hint takes to fade out.")]
    private float defaultDisappearingTime = 0.5f;

    [SerializeField]
    [Tooltip("Distance the hint rises while it fades out.")]
    private float disappearingRise = 40f;

    private UILabel centralHint;

    /// <summary>
    /// Shows the hint in the middle of the screen with the default size and timing.
    /// </summary>
    /// <param name="text">The text of the hint.</param>
    /// <param name="color">The color of the text.</param>
    public void ShowHint(string text, Color color)
    {
        if (this.centralHint != null)
        {
            Destroy(this.centralHint.gameObject);
        }

        this.centralHint = this.CreateHint(null, text, color, this.defaultFontSize);
        if (this.centralHint != null)
        {
            StartCoroutine(this.HintCoroutine(this.centralHint, this.defaultAppearingTime, this.defaultDisappearingTime));
        }
    }

    /// <summary>
    /// Shows the hint at the pivot.
    /// </summary>
    /// <param name="pivot">The object the hint appears at.</param>
    /// <param name="text">The text of the hint.</param>
    /// <param name="color">The color of the text.</param>
    /// <param name="fontSize">The font size of the text.</param>
    /// <param name="appearingTime">Seconds the hint takes to appear.</param>
    /// <param name="disappearingTime">Seconds the hint takes to fade out.</param>
    public void ShowHint(Transform pivot, string text, Color color, int fontSize, float appearingTime, float disappearingTime)
    {
        UILabel hint = this.CreateHint(pivot, text, color, fontSize);
        if (hint != null)
        {
            StartCoroutine(this.HintCoroutine(hint, appearingTime, disappearingTime));
        }
    }

    private UILabel CreateHint(Transform pivot, string text, Color color, int fontSize)
    {
        if (this.hintPrefab == null)
        {
            Logger.LogWarning("UIHintController: no hint prefab, hint is not shown: " + text);
            return null;
        }

        Transform root = this.hintsRoot != null ? this.hintsRoot : this.transform;
        GameObject hintObject = NGUITools.AddChild(root.gameObject, this.hintPrefab.gameObject);
        UILabel hint = hintObject.GetComponent<UILabel>();
        hint.text = text;
        hint.color = color;
        hint.alpha = 0f;

        if (pivot != null)
        {
            hintObject.transform.position = pivot.position;
        }

        if (this.defaultFontSize > 0 && fontSize > 0)
        {
            hintObject.transform.localScale = Vector3.one * ((float)fontSize / this.defaultFontSize);
        }

        return hint;
    }

    private IEnumerator HintCoroutine(UILabel hint, float appearingTime, float disappearingTime)
    {
        for (float time = 0f; time < appearingTime && hint != null; time += Time.deltaTime)
        {
            hint.alpha = time / appearingTime;
            yield return null;
        }

        if (hint == null)
        {
            yield break;
        }

        hint.alpha = 1f;
        yield return new WaitForSeconds(this.showingTime);

        if (hint == null)
        {
            yield break;
        }

        Vector3 startPosition = hint.transform.localPosition;
        for (float time = 0f; time < disappearingTime && hint != null; time += Time.deltaTime)
        {
            float progress = time / disappearingTime;
            hint.alpha = 1f - progress;
            hint.transform.localPosition = startPosition + Vector3.up * (this.disappearingRise * progress);
            yield return null;
        }

        if (hint != null)
        {
            Destroy(hint.gameObject);
        }
    }
}
