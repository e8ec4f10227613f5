/*
 * Drives Time.timeScale for slow-motion periods and a speed-up multiplier. A slow-motion period
 * tweens from the current scale down to a fraction of it, holds, tweens back and then restores the
 * scale saved at its start. All timing uses real time, so it is not stretched by the slowed scale
 * itself.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class TimeScaleController : PersistentGenericSingleton<TimeScaleController>
{
    private const float DEFAULT_TIME_SCALE = 1;
    private float minimalSlowMotionTimeScale;
    private float timeScaleBeforeSlowMotion;
    private float currentSpeedUpMultiplier;

    public bool IsInSlowMotion { get; private set; }

    public void StopSlowMotion()
    {
        // Stops both the tween and the hold coroutines running on this component.
        StopAllCoroutines();
        Time.timeScale = timeScaleBeforeSlowMotion;

        IsInSlowMotion = false;
    }

    public void PlaySlowMotionPeriod(float minTimeScaleMultiplier, float slowdownPeriod, float constTimeSpeedPeriod, float speedUpPeriod)
    {
        if (IsInSlowMotion)
        {
            // Restoring first keeps the new period from taking an already slowed scale as its
            // base.
            StopSlowMotion();
        }

        timeScaleBeforeSlowMotion = Time.timeScale;
        // For example, a scale of 2 and a multiplier of 0.25 give a minimum of 0.5.
        minimalSlowMotionTimeScale = minTimeScaleMultiplier * timeScaleBeforeSlowMotion;

        Action reverseAction = () =>
        {
            StartCoroutine(WaitAndSpeedUpTime(constTimeSpeedPeriod, speedUpPeriod));
        };

        StartCoroutine(TweenTimeScaleCoroutine(timeScaleBeforeSlowMotion, minimalSlowMotionTimeScale, slowdownPeriod, reverseAction));
        IsInSlowMotion = true;
    }

    public void SetSpeedUpMultiplier(float speedFactor)
    {
        currentSpeedUpMultiplier = speedFactor;
        Time.timeScale = DEFAULT_TIME_SCALE * currentSpeedUpMultiplier;
        // Updating the saved scale makes a later StopSlowMotion restore this speed instead of the
        // old one.
        timeScaleBeforeSlowMotion = Time.timeScale;
    }

    public void ResetSpeedUpMultiplier()
    {
        SetSpeedUpMultiplier(DEFAULT_TIME_SCALE);
    }

    private IEnumerator TweenTimeScaleCoroutine(float from, float to, float time, Action onCompleteMethod)
    {
        float timePassed = 0;
        float tweenStartedRealTime = Time.realtimeSinceStartup;

        while (timePassed <= time)
        {
            Time.timeScale = Mathf.Lerp(from, to, timePassed / time);
            timePassed = Time.realtimeSinceStartup - tweenStartedRealTime;

            yield return null;
        }

        // The last value set in the loop can fall short of the target, so it is set exactly.
        Time.timeScale = to;
        onCompleteMethod();
    }

    private IEnumerator WaitAndSpeedUpTime(float delay, float speedUpPeriod) 
    {
        float timePassed = 0;
        float waitingStarted = Time.realtimeSinceStartup;

        while (timePassed < delay)
        {
            timePassed = Time.realtimeSinceStartup - waitingStarted;
            yield return null;
        }

        // Ends with StopSlowMotion, which restores the saved scale and clears IsInSlowMotion.
        StartCoroutine(TweenTimeScaleCoroutine(minimalSlowMotionTimeScale, timeScaleBeforeSlowMotion, speedUpPeriod, StopSlowMotion));
    }
}
