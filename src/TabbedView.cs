/*
 * TabbedView fades a content widget in and out with alpha tweens. AnimatedTabbedView also resizes
 * a background sprite between a fixed collapsed width and a width read from a pivot's x position.
 * Show activates the content at zero alpha and fades it up. Hide fades the content to zero and
 * deactivates it when the tween finishes. The subclass uses a longer tween time and refreshes an
 * optional slide controller once the width animation's duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class AnimatedTabbedView : TabbedView
{
    /// <summary>
    /// The background width applied when the view is hidden, either instantly or as the tween
    /// target.
    /// </summary>
    private const int COLLAPSED_VIEW_SIZE = 687;

    [SerializeField, Tooltip("Reference to sprite with background texture.")]
    private UISprite backgroundSprite;

    [SerializeField, Tooltip("Reference to slide controller that can slide content of tabbed view.")]
    private RowContentSlideController slideController;

    [SerializeField, Tooltip("Reference to pivot that stores expanded view position.")]
    private Transform expandedPivot;

    /// <summary>
    /// One value drives the alpha fade, the width tween and the coroutine delay, so all three end
    /// together.
    /// </summary>
    protected override float TabSwitchingAnimationTime
    {
        get
        {
            return 0.2f;
        }
    }

    public override void Hide(bool instantly = false)
    {      
        base.Hide(instantly);
        if (instantly)
        {
            this.backgroundSprite.width = COLLAPSED_VIEW_SIZE;
        }
        else
        {
            TweenWidth.Begin(this.backgroundSprite, this.TabSwitchingAnimationTime, COLLAPSED_VIEW_SIZE);
        }        
    }

    public override void Show(bool instantly = false)
    {        
        base.Show(instantly);
        // The expanded width is the pivot's absolute local x, truncated to an int. A pivot at x =
        // -900.5 gives 900.
        var expandedSize = (int)Mathf.Abs(this.expandedPivot.localPosition.x);
        if (instantly)
        {
            this.backgroundSprite.width = expandedSize;
            if (this.slideController != null)
            {
                this.slideController.UpdateControlValues();
                this.slideController.ResetPosition();
            }            
        }
        else
        {
            TweenWidth.Begin(this.backgroundSprite,  this.TabSwitchingAnimationTime, expandedSize);
            // The slide controller is refreshed only after waiting the tween time, so it runs once
            // the width animation has had time to finish.
            this.StartCoroutine(this.OnShownWithDelay());
        }        
    }

    private IEnumerator OnShownWithDelay()
    {
        yield return new WaitForSeconds(this.TabSwitchingAnimationTime);

        if (this.slideController != null)
        {
            this.slideController.UpdateControlValues();
            this.slideController.ResetPosition();
        }        
    }
}

public class TabbedView : MonoBehaviour
{
    private const float ENABLED_STATE_TRANSPARENCY = 1.0f;
    private const float DISABLED_STATE_TRANSPARENCY = 0.0f;

    [Tooltip("Content that will be activated/deactivated.")]
    [SerializeField]
    private UIWidget content;

    protected virtual float TabSwitchingAnimationTime
    {
        get
        {
            return 0.1f;
        }
    }

    public virtual void Show(bool instantly = false)
    {
        // The alpha is reset to 0 first, so a fade always starts from fully transparent, even if
        // the content was already visible.
        this.content.alpha = DISABLED_STATE_TRANSPARENCY;
        this.content.gameObject.SetActive(true);
        if (instantly)
        {
            this.content.alpha = ENABLED_STATE_TRANSPARENCY;
        }
        else
        {
            var tween = TweenAlpha.Begin(this.content.gameObject, this.TabSwitchingAnimationTime, ENABLED_STATE_TRANSPARENCY);
            tween.method = UITweener.Method.Linear;
            // The onFinished delegate is added with oneShot set to true, so it is removed after
            // firing and does not pile up on a reused tween.
            EventDelegate.Add(tween.onFinished, delegate { this.content.gameObject.SetActive(true); }, true);
        }
    }

    public virtual void Hide(bool instantly = false)
    {
        if (instantly)
        {
            this.content.alpha = DISABLED_STATE_TRANSPARENCY;
            // An instant hide clears the alpha as well, so a later Show starts consistently.
            this.content.gameObject.SetActive(false);
        }
        else
        {
            var tween = TweenAlpha.Begin(this.content.gameObject, this.TabSwitchingAnimationTime, DISABLED_STATE_TRANSPARENCY);
            tween.method = UITweener.Method.Linear;
            // Deactivation is deferred until the fade completes, so the content stays visible
            // while fading out.
            EventDelegate.Add(tween.onFinished, delegate { this.content.gameObject.SetActive(false); }, true);
        }
    }
}
