/*
 * Darkens a chest card's target renderers and then hides them. Show turns the renderers on, Play
 * tweens them toward black and switches them off after duration seconds, and Hide turns them off
 * at once.
 */
using UnityEngine;

/// <summary>
/// VFX to show in chest card as a card unfolding.
/// </summary>
public sealed class ChestCardBleach : ChestCardVfx
{
    #region Inspector fields

    /// <summary>
    /// Seconds from Play until Disable runs. Invoke finds Disable by its name string, so renaming
    /// that method silently stops the renderers from switching off.
    /// </summary>
    [SerializeField] private float duration = 1.0f;

    #endregion

    #region Life cycle

    private void Awake()
    {
        SetTargetColor(new Color(0, 0, 0));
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
        TweenColor();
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
