/*
 * Plays this object's Animation clip over the chest card and fades the target renderers to
 * transparent white so the fade ends with the clip, then disables them. Show enables the renderers
 * and Hide disables them at once.
 */
using UnityEngine;

/// <summary>
/// Visual effect of "magically" revealing the chest card content (ex., gold amount, vip card).
/// </summary>
public class ChestCardEpicTwist : ChestCardVfx
{
    #region Life cycle

    private void Awake()
    {
        SetTargetColor(new Color(1, 1, 1, 0));
    }

    #endregion

    #region Public methods

    public override void Show()
    {
        base.Show();
        Enable();
    }

    public override void Play()
    {
        base.Play();
        var animation = GetComponent<Animation>();
        animation.Play();

        var duration = animation.clip.length;
        // The fade starts ColorTransitionDuration before the clip ends. A 3 s clip with a 1 s
        // transition fades from 2 s, and a clip shorter than the transition clamps the start to 0.
        Invoke("TweenColor", Mathf.Clamp(duration - ColorTransitionDuration, 0, duration));
        Invoke("Disable", duration);
    }

    public override void Hide()
    {
        base.Hide();
        Disable();
    }

    #endregion

    #region Private methods

    private void Enable()
    {
        SetRenderersActive(true);
    }

    private void Disable()
    {
        SetRenderersActive(false);
    }

    #endregion
}
