/*
 * Drives the glow behind a chest card. Show activates the effect root and runs its scale
 * transition. Play tweens the renderer color and eases the UV scroll speed from startScrollSpeed
 * down to endScrollSpeed over scrollTweenDuration. Hide deactivates the root and runs the hide
 * transition.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Visual effect of the glow behind the shining chest card.
/// </summary>
public sealed class ChestCardGlow : ChestCardVfx
{
    #region Inspector fields

    [SerializeField]
    private UVScroller scroller;

    [SerializeField]
    [Tooltip("Root game object for VFX.")]
    private GameObject vfxRoot;

    [SerializeField]
    [Tooltip("Object responsible for VFX show/hide transition.")]
    private LocalScaleTransition vfxTransition;

    [SerializeField]
    private float endScrollSpeed = 0.08f;

    [SerializeField]
    private float startScrollSpeed = 1f;

    [SerializeField]
    private float scrollTweenDuration = 4.0f;

    #endregion

    #region Life cycle

    /// <summary>
    /// Applies the starting speed before any tween, so the glow scrolls at full speed until Play
    /// eases it down.
    /// </summary>
    private void Start()
    {
        SetScrollSpeed(startScrollSpeed);
    }

    #endregion

    #region Public methods

    public override void Show()
    {
        base.Show();
        vfxRoot.SetActive(true);
        vfxTransition.Show(false);
    }

    public override void Play()
    {
        base.Play();
        TweenColor();
        TweenScrollSpeed();
    }

    public override void Hide()
    {
        base.Hide();
        vfxRoot.SetActive(false);
        vfxTransition.Hide(true);
    }

    #endregion

    #region Private methods

    private void TweenScrollSpeed()
    {
        var properties = new Hashtable();
        properties.Add("from", startScrollSpeed);
        properties.Add("to", endScrollSpeed);
        properties.Add("time", scrollTweenDuration);
        properties.Add("easetype", iTween.EaseType.easeOutQuint);
        // iTween calls SetScrollSpeed by name with each interpolated value, so renaming that
        // method breaks the tween without a compile error.
        properties.Add("onupdate", "SetScrollSpeed");

        iTween.ValueTo(gameObject, properties);
    }

    private void SetScrollSpeed(float value)
    {
        // Scrolls only along the horizontal UV axis; the vertical component stays 0.
        scroller.SetScrollingSpeed(new Vector3(value, 0));
    }

    #endregion
}
