/*
 * Shows a resource count in a label and can animate a change: the number counts toward the new
 * value, a glow pulses three times and the icon pulses in scale. The label text is the source of
 * the old value, so SetValue parses it. newResourceAmount keeps the target so that OnDisable can
 * snap the label to it after stopping the coroutines. A new SetValue stops any running animation
 * and starts from whatever number the label shows at that moment.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public sealed class ResourceIndicator : MonoBehaviour
{
    /// <summary>
    /// Counting timing: a change of up to 3 moves by 1 every 0.3 s, and one of up to 10 spreads 0.7
    /// s across its steps. Larger changes move by diff/10 (integer division) every 0.07 s.
    /// </summary>
    private const float SMALL_DELTA_TIME = 0.3f;
    private const int SMALL_DELTA_TIME_BORDER = 3;
    private const float BIG_DELTA_TIME = 0.7f;
    private const int BIG_DELTA_TIME_BORDER = 10;
    private const int MAX_ANIMATION_STEP = 10;
    private const float TIMEOUT_DURATION = 0.02f;

    [SerializeField]
    private UILabel resourceAmountLabel;

    [SerializeField]
    private UISprite resourceGlow;

    [SerializeField]
    private Transform icon;

    [SerializeField]
    private float rescaleModifier;

    [SerializeField]
    private int rescaleCount;

    private Color glowSpriteColor;
    private Vector3 iconOriginalScale;

    private int newResourceAmount;

    private void Awake()
    {
        glowSpriteColor = resourceGlow.color;
        iconOriginalScale = icon.localScale;
    }

    private void OnEnable()
    {
        resourceGlow.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        // Stopping the coroutines can leave the label mid-count, so it is set to the stored target
        // here.
        if (int.Parse(resourceAmountLabel.text) != newResourceAmount)
        {
            resourceAmountLabel.text = newResourceAmount.ToString(CultureInfo.InvariantCulture);
        }
    }

    public void SetValue(int value, bool playFx = false)
    {
        // Writes in this class use invariant-culture integers, so the label text is parsed back as
        // the current value.
        int oldValue = Convert.ToInt32(resourceAmountLabel.text);

        if (value == oldValue)
        {
            return;
        }

        newResourceAmount = value;

        StopAllCoroutines();

        if (playFx && gameObject.activeInHierarchy)
        {
            StartCoroutine(PlayGlowFx(0.6f));
            StartCoroutine(PlayScaleFx());
            AnimateLabelAmount(value, oldValue);
        }
        else
        {
            resourceAmountLabel.text = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    private void AnimateLabelAmount(int value, int oldValue)
    {
        int sign;
        int diff = Mathf.Abs(value - oldValue);

        if (value > oldValue)
        {
            sign = 1;
        }
        else
        {
            sign = -1;
        }

        int stepOffset;
        float deltaTime;

        if (diff <= SMALL_DELTA_TIME_BORDER)
        {
            stepOffset = 1;
            deltaTime = SMALL_DELTA_TIME;
        }
        else if (diff <= BIG_DELTA_TIME_BORDER)
        {
            stepOffset = 1;
            deltaTime = BIG_DELTA_TIME / diff;
        }
        else
        {
            // Example: a diff of 45 gives stepOffset 4 and deltaTime 0.07, so the label moves by 4
            // every 0.07 s.
            stepOffset = diff / MAX_ANIMATION_STEP;
            deltaTime = BIG_DELTA_TIME / MAX_ANIMATION_STEP;
        }

        StartCoroutine(AnimateLabel(sign, stepOffset, deltaTime, oldValue, value));
    }

    private IEnumerator PlayGlowFx(float duration)
    {
        float timePassed = 0f;
        // Maps the duration onto 0 to 2π, which the sine helper turns into three alpha pulses.
        float functionArgumentFactor = 2f * Mathf.PI / duration;

        resourceGlow.gameObject.SetActive(true);

        while (timePassed < duration)
        {
            timePassed += Time.deltaTime;
            float functionArgument = timePassed * functionArgumentFactor;
            float alpha = SineThreeWavesNormolized(functionArgument);
            resourceGlow.color = new Color(glowSpriteColor.r,
                                            glowSpriteColor.g,
                                            glowSpriteColor.b,
                                            alpha);
            yield return null;
        }

        yield return new WaitForSeconds(0.6f);

        resourceGlow.gameObject.SetActive(false);
    }

    private IEnumerator AnimateLabel(int sign, int stepOffset, float deltaTime, int oldValue, int targetValue)
    {
        int newValue = oldValue;

        while (newValue * sign < targetValue * sign)
        {
            newValue += stepOffset * sign;
            // Counting down never shows a number below zero.
            if (newValue < 0)
            {
                newValue = 0;
            }

            resourceAmountLabel.text = newValue.ToString(CultureInfo.InvariantCulture);
            float realDeltaTime = deltaTime - Time.deltaTime;

            yield return new WaitForSeconds(realDeltaTime);
        }

        // Ends exactly on the target even when stepOffset does not divide the difference.
        resourceAmountLabel.text = targetValue.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator PlayScaleFx()
    {
        // Resets to the stored original scale first; otherwise a pulse stopped midway would leave
        // the icon enlarged and make that the new base.
        icon.localScale = iconOriginalScale;

        Vector3 cachedScale = icon.localScale;
        Vector3 animScale = cachedScale * rescaleModifier;

        float duration = 0.08f;

        // Each of the rescaleCount pulses grows to rescaleModifier times the base in 0.08 s,
        // pauses 0.02 s, shrinks back in 0.08 s and pauses again.
        for (int i = 0; i < rescaleCount; i++)
        {
            float startTime = Time.time;

            while (Time.time <= startTime + duration)
            {
                float t = (Time.time - startTime) / duration;
                float scaleX = Mathf.SmoothStep(cachedScale.x, animScale.x, t);
                float scaleY = Mathf.SmoothStep(cachedScale.y, animScale.y, t);
                float scaleZ = Mathf.SmoothStep(cachedScale.z, animScale.z, t);

                icon.localScale = new Vector3(scaleX, scaleY, scaleZ);

                yield return null;
            }

            icon.localScale = animScale;

            yield return new WaitForSeconds(TIMEOUT_DURATION);

            startTime = Time.time;

            while (Time.time <= startTime + duration)
            {
                float t = (Time.time - startTime) / duration;
                float scaleX = Mathf.SmoothStep(animScale.x, cachedScale.x, t);
                float scaleY = Mathf.SmoothStep(animScale.y, cachedScale.y, t);
                float scaleZ = Mathf.SmoothStep(animScale.z, cachedScale.z, t);

                icon.localScale = new Vector3(scaleX, scaleY, scaleZ);
                yield return null;
            }

            icon.localScale = cachedScale;

            yield return new WaitForSeconds(TIMEOUT_DURATION);
        }

        yield return null;
    }

    private float SineThreeWavesNormolized(float x)
    {
        // Ranges from 0 to 1. At x = 0 the sine is sin(-π/2) = -1, so alpha is 0; at x = 2π alpha
        // is again 0, with three peaks in between.
        return 0.5f * (Mathf.Sin(3f * (x - Mathf.PI / 6f)) + 1f);
    }
}
