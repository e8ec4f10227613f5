/*
 * Drives the chest's two legacy Animation components, a default one and a Christmas one, picking
 * one of them by a flag. It also tracks whether the chest is hidden, closed or opened. That state
 * matters only when hiding: the hide call picks its clip from it and plays that clip on both
 * components, whatever the flag. Stop before each Play makes the clip restart from its beginning.
 */
using UnityEngine;

public class ChestAnimationController : MonoBehaviour
{
    private const string SETUP_ANIMATION_CLIP_NAME = "Setup";
    private const string OPEN_ANIMATION_CLIP_NAME = "Open";
    private const string HIDE_OPENED_CHEST_ANIMATION_CLIP_NAME = "HideOpened";
    private const string HIDE_CLOSED_CHEST_ANIMATION_CLIP_NAME = "HideClosed";
    /// <summary>
    /// Normalized time used to sample a clip at its end pose.
    /// </summary>
    private const float FINISHED_ANIMATION_NORMALIZED_TIME = 0.999f;

    [SerializeField]
    private Animation defaultChestAnimationComponent;
    [SerializeField]
    private Animation xmassChestAnimationComponent;

    private ChestState currentState = ChestState.Hidden;

    public void PlaySetupChestAnimation(bool isXmassChest = false)
    {
        if (isXmassChest)
        {
            xmassChestAnimationComponent.Stop();
            xmassChestAnimationComponent.Play(SETUP_ANIMATION_CLIP_NAME);
        }
        else
        {
            defaultChestAnimationComponent.Stop();
            defaultChestAnimationComponent.Play(SETUP_ANIMATION_CLIP_NAME);            
        }

        currentState = ChestState.Closed;
    }

    public void SetupChestInstantly(bool isXmassChest = false)
    {
        if (isXmassChest)
        {
            // Sample poses the chest at the end of the setup clip without playing it, yet still
            // marks it closed.
            xmassChestAnimationComponent.Sample(SETUP_ANIMATION_CLIP_NAME, FINISHED_ANIMATION_NORMALIZED_TIME);
        }
        else
        {
            defaultChestAnimationComponent.Sample(SETUP_ANIMATION_CLIP_NAME, FINISHED_ANIMATION_NORMALIZED_TIME);   
        }

        currentState = ChestState.Closed;
    }

    public void PlayOpenChestAnimation(bool isXmassChest = false)
    {
        if (isXmassChest)
        {
            xmassChestAnimationComponent.Stop();
            xmassChestAnimationComponent.Play(OPEN_ANIMATION_CLIP_NAME);   
        }
        else
        {
            defaultChestAnimationComponent.Stop();
            defaultChestAnimationComponent.Play(OPEN_ANIMATION_CLIP_NAME);
        }

        currentState = ChestState.Opened;
    }

    public void PlayHideChestAnimation(bool isXmassChest = false)
    {
        // Hidden and Closed both pick HideClosed; only a chest marked Opened by
        // PlayOpenChestAnimation gets HideOpened.
        string animationClipName = currentState == ChestState.Opened ? 
            HIDE_OPENED_CHEST_ANIMATION_CLIP_NAME : HIDE_CLOSED_CHEST_ANIMATION_CLIP_NAME;

        xmassChestAnimationComponent.Stop();
        xmassChestAnimationComponent.Play(animationClipName);
        defaultChestAnimationComponent.Stop();
        defaultChestAnimationComponent.Play(animationClipName);

        currentState = ChestState.Hidden;
    }

    /// <summary>
    /// Hidden is the starting state; setup makes it Closed, opening makes it Opened, and hiding
    /// sets it back to Hidden.
    /// </summary>
    private enum ChestState
    {
        Hidden = 1,
        Closed = 2,
        Opened = 3
    }
}
