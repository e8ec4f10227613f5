/*
 * Wraps the workbench Animation component with three clips: fix, open and hide. Each play call
 * first stops whatever clip is running. IsSettingUp is true only while FixChest is playing and has
 * not yet reached 0.999 normalized time. SetFixedChestState poses the fixed result at once,
 * without playing the clip.
 */
using UnityEngine;

public class WorkbenchAnimationController : MonoBehaviour
{
    private const string FIX_CHEST_ANIMATION_CLIP_NAME = "FixChest";
    private const string HIDE_CHEST_ANIMATION_CLIP_NAME = "HideChest";
    private const string OPEN_CHEST_ANIMATION_CLIP_NAME = "OpenChest";
    private const float FINISHED_ANIMATION_NORMALIZED_TIME = 0.999f;

    [SerializeField]
    private Animation workbenchAnimationComponent;

    public bool IsSettingUp
    {
        get
        {
            // Both checks are needed: a clip that has reached its end pose no longer counts as
            // setting up.
            return workbenchAnimationComponent.IsPlaying(FIX_CHEST_ANIMATION_CLIP_NAME) &&
                   workbenchAnimationComponent[FIX_CHEST_ANIMATION_CLIP_NAME].normalizedTime <
                    FINISHED_ANIMATION_NORMALIZED_TIME;
        }
    }

    public void PlayFixChestAnimation()
    {
        workbenchAnimationComponent.Stop();
        workbenchAnimationComponent.Play(FIX_CHEST_ANIMATION_CLIP_NAME);
    }

    public void SetFixedChestState()
    {
        workbenchAnimationComponent.Sample(FIX_CHEST_ANIMATION_CLIP_NAME, FINISHED_ANIMATION_NORMALIZED_TIME);
    }

    public void PlayOpenChestAnimation()
    {
        workbenchAnimationComponent.Stop();
        workbenchAnimationComponent.Play(OPEN_CHEST_ANIMATION_CLIP_NAME);
    }

    public void PlayHideChestAnimation()
    {
        workbenchAnimationComponent.Stop();
        workbenchAnimationComponent.Play(HIDE_CHEST_ANIMATION_CLIP_NAME);
    }
}
