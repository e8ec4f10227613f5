/*
 * Shows the chest for one VIP campaign stage's reward. Setup stores the stage, hides the whole
 * object once the reward is collected, plays the attracting animation only while the reward can be
 * collected, and picks the chest icon from the reward type. Clicking an uncollected chest stops
 * the animation and opens the reward popup. Setup must run before any click, because the click
 * handler reads the stored stage.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Datastore;
using UnityEngine;


/// <summary>
/// The view that represents reward for completeng VIP campaign stage.
/// </summary>
public sealed class StageRewardView : MonoBehaviour
{
    [SerializeField][Tooltip("Button handling interaction with the chest.")]
    private UIEventButton chestButton;
    [SerializeField][Tooltip("Sprite representing the chest icon.")]
    private UISprite chestSprite;
    [SerializeField][Tooltip("Component responsible for animation of the chest.")] 
    private UIControlAnimation attractingAnimation;
 
    VipCampaignStage vipCampaignStage;

    private void Awake()
    {
        chestButton.Click += ChestButton_Click;
    }

    private void ChestButton_Click()
    {
        if (!vipCampaignStage.IsRewardCollected)
        {
            ShowPopup();
        }
    }

    private void ShowPopup()
    {
        SetEnabledChestAnimation(false);
        PopupManager.ShowVipCampaignStageReward(vipCampaignStage, () =>
        {
            // Running Setup again in the popup callback re-reads the same stage, so the chest
            // hides if the reward was taken, or the animation resumes if it can still be
            // collected.
            Setup(vipCampaignStage);
        });
    }

    /// <summary>
    /// Setups the view using the specified VIP campaign stage.
    /// </summary>
    /// <param name="vipCampaignStage">VIP campaign stage whose reward is displayed.</param>
    public void Setup(VipCampaignStage vipCampaignStage)
    {
        this.vipCampaignStage = vipCampaignStage;
        gameObject.SetActive(!vipCampaignStage.IsRewardCollected);
        SetEnabledChestAnimation(vipCampaignStage.CanRewardBeCollected);
        VipCampaignStageRewardType rewardType = vipCampaignStage.StageReward.RewardType;
        chestSprite.SetSpritePicture(rewardType.GetChestIconName());
    }

    private void SetEnabledChestAnimation(bool isEnabled)
    {
        if(isEnabled)
        {
            attractingAnimation.Play();
        }
        else
        {
            attractingAnimation.Stop();
        }
    }
}
