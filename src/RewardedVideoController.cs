/*
 * Drives rewarded videos from the game side: it starts repair or gold videos behind a progress
 * overlay, and after each completed video it queues a server-side reward action. Actions run one
 * at a time from the head of the queue, and each subscribes to login and result events before
 * calling the server. A result event removes the head and runs the next action, while
 * LoginSucceeded reruns the head. The overlay is hidden when a video starts, when none is
 * available, and when a result or login arrives.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public sealed class RewardedVideoController : LazyPersistentSingleton<RewardedVideoController>
{
    /// <summary>
    /// IsLimitReached compares with &gt;, so a head action runs up to three times. Counts 1, 2 and
    /// 3 pass, and the fourth attempt dequeues the action first.
    /// </summary>
    private const int MAX_ACTION_APPLIES_COUNT = 2;

    /// <summary>
    /// Pending reward actions; index 0 is the one running or about to run.
    /// </summary>
    private readonly List<System.Action> rewardedActions = new List<System.Action>();

    private BrokenSkill[] skillsToRepair;

    /// <summary>
    /// Number of attempts made for the head action. It is reset to 0 whenever the head is removed.
    /// </summary>
    private int currentActionAppliesCount;

    public bool IsRepairVideoAvailable
    {
        get
        {
            return RewardedVideos.IsPreLoadedVideoAvailable;
        }
    }

    public bool IsAdRepairAvailable
    {
        get
        {
            // Needs both the player's ad allowance for repairs and a preloaded video at some
            // provider.
            return Player.AdRewards.IsAdAvailable(AdRewardName.ShowVideoAndRepairSkills) && IsRepairVideoAvailable;
        }
    }

    private AuthorizationController AuthorizationController
    {
        get
        {
            return GameContext.Game.AuthorizationController;
        }
    }

    private Player Player
    {
        get
        {
            return GameContext.Game.Player;
        }
    }
    
    private Army Army
    {
        get
        {
            return GameContext.Game.Player.Army;
        }
    }

    private RewardedVideoCollection RewardedVideos
    {
        get
        {
            return GameContext.Game.RewardedVideos;
        }
    }

    private bool IsLimitReached
    {
        get { return this.currentActionAppliesCount > MAX_ACTION_APPLIES_COUNT; }
    }

    private void Awake()
    {
        RewardedVideos.VideoNotAvailable += RewardedVideos_VideosNotAvailable;
        RewardedVideos.VideoComplete += RewardedVideos_RewardedVideoComplete;
        RewardedVideos.VideoStarted += RewardedVideos_VideoStarted;
    }

    public void ShowRepairVideo(BrokenSkill[] skillsToRepair)
    {
        // Stored for the repair action, which reads this field when it runs rather than when it is
        // queued.
        this.skillsToRepair = skillsToRepair;
        ProgressHUD.Instance.Show();
        RewardedVideos.ShowPreloadedVideo();
    }

    public void ShowCoinsVideo()
    {
        ProgressHUD.Instance.Show();
        RewardedVideos.ShowRequstedVideo();
    }

    private static int GetGoldReward()
    {
        GameConfigProvider configProvider = new GameConfigProvider();
        double goldRewardAmount = configProvider.GetAdRewardAmount(AdRewardName.ShowVideoAndGainGold);
        RevenueMultiplier revenueMultiplier = GameContext.Game.Player.RevenueMultiplier;
        // The configured amount is truncated to int before the revenue multiplier is applied. Here
        // the result feeds only the hint text and analytics.
        return revenueMultiplier.MultiplyGold((int)goldRewardAmount);
    }

    private void ShowAdsNotAvailableHint()
    {
        string hintText = Loc.GetTranslation("Hints", "RewardedVideoNotAvailable");
        UIHintController.Instance.ShowHint(hintText, UnityEngine.Color.white);
    }

    private void ShowRewardReceivedHint()
    {
        int reward = GetGoldReward();
        string hintText = string.Format(Loc.GetTranslation("Hints", "GoldForAdHint"), reward);
        UIHintController.Instance.ShowHint(hintText, UnityEngine.Color.white);

        AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.Video, reward);
    }
    
    private void DequeAction()
    {
        if (this.rewardedActions.Count > 0)
        {
            this.currentActionAppliesCount = 0;
            this.rewardedActions.RemoveAt(0);
        }
    }
    
    private void ApplyFirstAction()
    {
        // Example: after three runs the count is 3, so the head is removed and the next action, if
        // any, starts with count 1.
        if (this.IsLimitReached)
        {
            this.DequeAction();
        }
        if (this.rewardedActions.Count > 0)
        {
            ++this.currentActionAppliesCount;
            this.rewardedActions[0]();
        }
    }
    
    private System.Action GetMoneyRewardAction(AdsProviderType providerType)
    {
        return () =>
        {
            ProgressHUD.Instance.Show();
            // Subscribing before the server call means a login during the request reruns this
            // action through ApplyFirstAction.
            this.AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
            this.Player.AdsWatchingRewardReceived += this.Player_AdsWatchingRewardReceived;
            this.Player.ReceiveAdsWatchingReward(providerType);
        };
    }

    private System.Action GetSkillRepairAction(AdsProviderType providerType)
    {
        return () =>
        {
            ProgressHUD.Instance.Show();
            this.AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
            this.Army.SkillsRepaired += this.ArmySkillsRepaired;
            // Uses the skills stored by the most recent ShowRepairVideo call.
            this.Army.AdsRepairRequest(providerType, this.skillsToRepair);
        };
    }
    
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        ProgressHUD.Instance.Hide();
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        this.Army.SkillsRepaired -= this.ArmySkillsRepaired;
        this.Player.AdsWatchingRewardReceived -= this.Player_AdsWatchingRewardReceived;
        // The head is not dequeued, so this reruns the same action, and the rerun counts toward
        // the three-attempt limit.
        this.ApplyFirstAction();
    }

    private void Player_AdsWatchingRewardReceived()
    {
        ProgressHUD.Instance.Hide();
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        this.Player.AdsWatchingRewardReceived -= this.Player_AdsWatchingRewardReceived;
        // DequeAction resets the counter, then the next queued action, if any, starts.
        this.DequeAction();
        this.ApplyFirstAction();
        ShowRewardReceivedHint();
    }
    
    private void ArmySkillsRepaired(IEnumerable<BrokenSkill> skills)
    {
        ProgressHUD.Instance.Hide();
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        this.Army.SkillsRepaired -= this.ArmySkillsRepaired;
        this.DequeAction();
        this.ApplyFirstAction();
    }

    private void RewardedVideos_RewardedVideoComplete(ResponseEventArgs video)
    {
        switch (video.RewardName)
        {
            case AdRewardName.ShowVideoAndGainGold:
                System.Action moneyRewardAction = this.GetMoneyRewardAction(video.RewardedVideo.ProviderType);
                this.rewardedActions.Add(moneyRewardAction);
                break;
            case AdRewardName.ShowVideoAndRepairSkills:
                System.Action skillRepairAction = this.GetSkillRepairAction(video.RewardedVideo.ProviderType);
                this.rewardedActions.Add(skillRepairAction);
                break;
            default:
                // Only the two known reward kinds are accepted; any other kind throws
                // ArgumentOutOfRangeException.
                throw new System.ArgumentOutOfRangeException("video", video.RewardName, "Can't handle rewarded video complete event. Rewarded name is not supported.");
        }
        // Starts the new action only when it is the head; otherwise it waits for the running
        // head to finish.
        if (this.rewardedActions.Count == 1)
        {
            this.ApplyFirstAction();
        }
    }

    private void RewardedVideos_VideoStarted(ResponseEventArgs video)
    {
        ProgressHUD.Instance.Hide();
    }

    private void RewardedVideos_VideosNotAvailable()
    {
        ProgressHUD.Instance.Hide();
        this.ShowAdsNotAvailableHint();
    }
}
