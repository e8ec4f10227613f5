/*
 * Displays one signed reward number and can count up to it. SetRewardValue either writes the value
 * at once or starts a coroutine that steps toward it, then raises ValueAnimationFinished so an
 * owner can chain the next item. A zero value hides the item and, when animated, raises the event
 * straight away.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class NumericRewardItemView : MonoBehaviour
{
    private const int SMALL_DELTA_TIME_BORDER = 3;
    private const int BIG_DELTA_TIME_BORDER = 10;
    private const float SMALL_DELTA_TIME = 0.3f;
    private const float BIG_DELTA_TIME = 0.7f;
    private const int MAX_ANIMATION_STEP = 10;

    [SerializeField]
    private UILabel rewardValue;
    [SerializeField]
    private NumericRewardItemViewType type = NumericRewardItemViewType.GameRating;

    public NumericRewardItemViewType Type
    {
        get { return type; }
    }

    public event Action ValueAnimationFinished;

    public void SetRewardValue(int value, bool isAnimated = false)
    {
        if (value != 0)
        {
            Show();

            if (isAnimated)
            {
                StartCoroutine(ValueAnimationCoroutine(value));
            }
            else
            {
                // An immediate value overrides any count still running, and no finish event
                // follows from the stopped coroutine.
                StopAllCoroutines();
                // "+#;-#;0" prints positives with a plus, negatives with a minus and zero as 0, so
                // 15 becomes +15.
                rewardValue.text = value.ToString("+#;-#;0");
            }
        }
        else
        {
            Hide();

            if (isAnimated)
            {
                // Still raised for a zero value, so a chain waiting on this item does not stall.
                OnValueAnimationFinished();
            }
        }
    }

    private void Show()
    {
        gameObject.SetActive(true);
        rewardValue.gameObject.SetActive(true);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        rewardValue.gameObject.SetActive(false);
    }

    private IEnumerator ValueAnimationCoroutine(int value)
    {
        var sign = value > 0 ? 1 : -1;
        var deltaValue = Mathf.Abs(value);
        // Traces: 7 gives step 1 and delay 0.7/7 = 0.1 s, so seven updates over about 0.7 s. 2
        // gives step 1 at 0.3 s each. 40 gives step 40/10 = 4 at 0.07 s, so ten updates.
        var stepOffset = GetStepOffset(deltaValue);
        var deltaTime = GetDeltaTime(deltaValue);
        var newValue = 0;

        while (newValue * sign < value * sign)
        {
            newValue += stepOffset * sign;
            rewardValue.text = newValue.ToString("+#;-#;0");
            var realDeltaTime = deltaTime - Time.deltaTime;
            yield return new WaitForSeconds(realDeltaTime);
        }

        rewardValue.text = value.ToString("+#;-#;0");
        OnValueAnimationFinished();
    }

    private float GetDeltaTime(int deltaValue)
    {
        float deltaTime;
        if (deltaValue <= SMALL_DELTA_TIME_BORDER)
        {
            deltaTime = SMALL_DELTA_TIME;
        }
        else if (deltaValue <= BIG_DELTA_TIME_BORDER)
        {
            deltaTime = BIG_DELTA_TIME/deltaValue;
        }
        else
        {
            deltaTime = 0.07f;
        }
        return deltaTime;
    }

    private int GetStepOffset(float deltaValue)
    {
        if (deltaValue <= SMALL_DELTA_TIME_BORDER || deltaValue <= BIG_DELTA_TIME_BORDER)
        {
            return 1;
        }

        return (int)(deltaValue/BIG_DELTA_TIME_BORDER);
    }

    private void OnValueAnimationFinished()
    {
        if (ValueAnimationFinished != null)
        {
            ValueAnimationFinished();
        }
    }
}
