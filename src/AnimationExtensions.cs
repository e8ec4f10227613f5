using UnityEngine;

/// <summary>
/// Helpers on legacy animations.
/// </summary>
public static class AnimationExtensions
{
    /// <summary>
    /// Poses the animated object as the named clip has it at the given normalized time, without
    /// playing the clip (e.g. 1 gives the clip's last pose).
    /// </summary>
    /// <param name="animation">The animation component.</param>
    /// <param name="clipName">The name of the clip to sample.</param>
    /// <param name="normalizedTime">The time within the clip, from 0 (start) to 1 (end).</param>
    public static void Sample(this Animation animation, string clipName, float normalizedTime)
    {
        var state = animation[clipName];
        if (state == null)
        {
            Logger.LogWarning(string.Format("Animation {0} has no clip {1} to sample.", animation.name, clipName));
            return;
        }

        var wasEnabled = state.enabled;
        state.enabled = true;
        state.normalizedTime = normalizedTime;
        animation.Sample();
        state.enabled = wasEnabled;
    }
}
