using System.Collections;
using UnityEngine;

/// <summary>
/// Shows short hints over the battlefield, such as damage or healing numbers: a label appears at a
/// soldier, stays for a while, rises and fades out, and is destroyed.
/// </summary>
public sealed class HintController : Singleton<HintController>
{
    [SerializeField]
    [Tooltip("Label prefab that every hint is made from.")]
    private UILabel hintPrefab;

    [SerializeField]
    [Tooltip("Parent of the hints.")]
    private Transform hintsRoot;

    [SerializeField]
    [Tooltip("Height above the pivot at which a hint appears.")]
    private float heightOffset = 2f;

    [SerializeField]
    [Tooltip("Distance a hint rises while it is shown.")]
    private float rise = 1f;

    /// <summary>
    /// Shows the hint at the pivot for the given seconds. A hint with a scale duration grows from
    /// twice its size to its size in that many tenths of its showing time.
    /// </summary>
    /// <param name="pivot">The object the hint appears at.</param>
    /// <param name="text">The text of the hint.</param>
    /// <param name="color">The color of the text.</param>
    /// <param name="showingTime">Seconds the hint is shown.</param>
    /// <param name="scaleDuration">How long the hint takes to shrink to its size, in tenths of the showing time; 0 for no scaling.</param>
    public void ShowHint(Transform pivot, string text, Color color, float showingTime, float scaleDuration = 0f)
    {
        if (hintPrefab == null)
        {
            Logger.Log("HintController: no hint prefab, hint is not shown: " + text, "BATTLE", 2);
            return;
        }

        Transform root = hintsRoot != null ? hintsRoot : transform;
        GameObject hintObject = NGUITools.AddChild(root.gameObject, hintPrefab.gameObject);
        UILabel hint = hintObject.GetComponent<UILabel>();
        hint.text = text;
        hint.color = color;

        Vector3 start = pivot != null ? pivot.position + Vector3.up * heightOffset : root.position;
        hintObject.transform.position = start;
        StartCoroutine(HintCoroutine(hint, start, showingTime, Mathf.Clamp01(scaleDuration / 10f) * showingTime));
    }

    private IEnumerator HintCoroutine(UILabel hint, Vector3 start, float showingTime, float scaleTime)
    {
        Vector3 scale = hint.transform.localScale;
        for (float time = 0f; time < showingTime && hint != null; time += Time.deltaTime)
        {
            float progress = time / showingTime;
            hint.transform.position = start + Vector3.up * (rise * progress);
            hint.alpha = 1f - progress * progress;
            if (scaleTime > 0f)
            {
                hint.transform.localScale = scale * (1f + Mathf.Clamp01(1f - time / scaleTime));
            }

            yield return null;
        }

        if (hint != null)
        {
            Destroy(hint.gameObject);
        }
    }
}
