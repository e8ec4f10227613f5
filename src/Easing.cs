/*
 * Names easing curves and maps them to functions of a progress value, either evaluated directly or
 * returned as a delegate.
 */
using System;
using UnityEngine;

public enum Easing
{
    /// <summary>
    /// Starting at 1 leaves 0 undefined, so default(Easing) falls to the identity curve in both
    /// methods.
    /// </summary>
    Linear = 1,
    OutSine,
    InOutSine
}

public static class EasingUtils
{
    public static float EaseOutSine(float value)
    {
        // Maps 0 to 0 and 1 to 1, rising quickly first: 0.5 gives about 0.707.
        return Mathf.Sin(value * Mathf.PI / 2);
    }

    public static float EaseInOutSine(float value)
    {
        return -0.5f * (Mathf.Cos(Mathf.PI * value) - 1);
    }

    public static float Evaluate(Easing easing, float value)
    {
        switch (easing)
        {
            case Easing.InOutSine:
                return EaseInOutSine(value);
            case Easing.OutSine:
                return EaseOutSine(value);
            default:
                return value;
        }
    }

    public static Func<float, float> GetEasing(Easing easing)
    {
        switch (easing)
        {
            case Easing.InOutSine:
                return EaseInOutSine;
            case Easing.OutSine:
                return EaseOutSine;
            default:
                return x => x;
        }
    }
}
