/*
 * Plays a glow animation over the chest card while tweening the target renderers' color. When the
 * clip ends it deactivates both the animation's object and the renderers; Show activates both and
 * Hide deactivates both at once.
 */
using UnityEngine;

/// <summary>
/// Visual effect of the concrete glow over the chest card.
/// </summary>
public sealed class ChestCardFlash : ChestCardVfx
{
    #region Inspector fields

    [SerializeField]
    private Animation animationComponent;

    #endregion

    #region Public methods

    public override void Show()
    {
        base.Show();
        Enable();
    }

    /// <summary>
    /// ContextMenu lets Play be run from the Inspector to preview the effect.
    /// </summary>
    [ContextMenu("Play VFX")]
    public override void Play()
    {
        base.Play();
        animationComponent.Play();
        TweenColor();
        Invoke("Disable", animationComponent.clip.length);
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
        animationComponent.gameObject.SetActive(true);
        SetRenderersActive(true);
    }

    private void Disable()
    {
        animationComponent.gameObject.SetActive(false);
        SetRenderersActive(false);
    }

    #endregion
}
