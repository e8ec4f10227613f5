/*
 * On Start, if the battle VIP reward storage holds a subscription reward, this shows the VIP join
 * popup and passes it a callback. When invoked, the callback waits 0.1 s, applies the stored
 * reward and then runs the VIP collect visualization.
 */
using Dranera.Unity;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipBattleRewardChecker : MonoBehaviour
{
    private const float DELAY_BEFORE_VIP_VISUALIZATION = 0.1f;

    private BattleVipRewardStorage RewardsStorage
    {
        get { return GameContext.Game.BattleVipRewardStorage; }
    }

    private void Start()
    {
        if (RewardsStorage.HasVipSubscriptionReward)
        {
            PopupManager.ShowVipJoinPopup(false, VisualizeVipSubscriptionCollect);
        }
    }

    private void VisualizeVipSubscriptionCollect()
    {
        // RewardsStorage and the visualization Instance are both read here, when the method-group
        // delegates are created, not when the steps run.
        ExecutingAction[] actions = 
        {
            new WaitForSecondsAction(this, DELAY_BEFORE_VIP_VISUALIZATION),
            new FunctionalityAction(RewardsStorage.Apply),
            new FunctionalityAction(LazyPersistentSingleton<VipSubscriptionRewardCollectVisualization>.Instance.VisualizeCollect)
        };

        LinearMultyAction.ExecuteSequence(actions);
    }
}
