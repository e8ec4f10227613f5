/*
 * Shows a VIP subscription reward. ShowCollectFx plays the VIP effect at a setting's start
 * position. VisualizeCollect passes true to SwitchVipEnvironmentOn unless the workbench screen is
 * current; on the workbench it passes false and also shows the subscription's expiration hint and
 * plays the upgrade sound.
 */
using Dranera.PocketTroopers;
public sealed class VipSubscriptionRewardCollectVisualization : LazyPersistentSingleton<VipSubscriptionRewardCollectVisualization>
{
    public void ShowCollectFx(RewardComponentFxVisualizationSettings visualizationSettings)
    {
        AssertUtils.NotNull(visualizationSettings, "visualizationSettings");
        // The setting's FxNormalizedDuration is not passed on; a fixed 1 is used.
        Singleton<VipCollectFXSystem>.Instance.Play(visualizationSettings.FxStartPosition, 1);
    }

    public void VisualizeCollect()
    {
        if (IsAnimatedShow())
        {
            Singleton<VipEnvironmentController>.Instance.SwitchVipEnvironmentOn(true);
        }
        else
        {
            Singleton<VipEnvironmentController>.Instance.SwitchVipEnvironmentOn(false);
            ShowExpirationHint();
        }
    }

    private static void ShowExpirationHint()
    {
        string hint = GameContext.Game.Player.VipSubscription.GetExpirationHint();
        // The hint text comes from the player's current VIP subscription.
        Singleton<UIHintController>.Instance.ShowHint(hint, UnityEngine.Color.white);

        AudioKeys.UISfx UPGRADE_SOUND_KEY = AudioKeys.UISfx.Upgrade;
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(UPGRADE_SOUND_KEY);
    }

    private bool IsAnimatedShow()
    {
        return (Singleton<MenuScreensController>.Instance.CurrentScreen is WorkbenchScreen) == false;
    }
}
