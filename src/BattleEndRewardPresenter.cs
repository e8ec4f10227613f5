/*
 * Drives the end-of-battle screen for the current battle. Setup reads the battle result and, when
 * the reward is not empty, hands it to the reward view. Otherwise it hides active popups and the
 * reward view. It then resets the speed-up multiplier, plays a win or loss sound, shifts the
 * layout up or down and shows the result banner. When the reward view raises Closed, control
 * passes to the soldiers-result screen. Battle casts the current location to BattleLocation, so
 * Setup must run while a battle location is current.
 */
using Dranera.PocketTroopers.Common;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class BattleEndRewardPresenter : MonoBehaviour
{
    [SerializeField]
    private BattleResultView battleResultView;

    [SerializeField]
    private BattleEndRewardView rewardView;

    [SerializeField]
    private EndBattleDynamicViewShifter viewShifter;

    private Battle Battle
    {
        get { return ((BattleLocation)GameContext.Game.CurrentLocation).Battle; }
    }

    private TimeScaleController TimeScaleController
    {
        get { return PersistentGenericSingleton<TimeScaleController>.Instance; }
    }

    private void Awake()
    {
        // Subscribed once in Awake, so every close of the reward view leads to the soldiers-result
        // screen, whether or not Setup ran first.
        rewardView.Closed += RewardView_Closed;
    }

    public void Setup()
    {
        var result = Battle.Result;
        var playerBattleResult = result.PlayerBattleResult;
        var hasReward = !result.Reward.IsEmpty();
        // A non-empty reward selects Up and an empty one Down; the shift is applied only after the
        // reward view has been shown or hidden.
        var viewPosition = hasReward ?
            EndBattleDynamicViewShifter.ViewPosition.Up :
            EndBattleDynamicViewShifter.ViewPosition.Down;
        if (hasReward)
        {
            ShowReward(result);
        }
        else
        {
            PopupManager.HideActivePopups();
            rewardView.Hide();
        }

        TimeScaleController.ResetSpeedUpMultiplier();
        PlaySfx(playerBattleResult);
        viewShifter.Shift(viewPosition);
        battleResultView.Show(playerBattleResult);
    }

    public void ShowBattleEndSoldiersResult()
    {
        MenuScreensController.Battle.ShowBattleEndSoldiersResult();
    }

    private void ShowReward(BattleResultData result)
    {
        var missionId = Battle.Settings.MissionId;
        var missionTypes = Enumerable.Empty<MissionType>();
        var soldierClasses = Enumerable.Empty<SoldierClass>();
        // Only a victory looks up newly available mission types and soldier classes; any other
        // result passes empty sequences to the view.
        if (result.PlayerBattleResult == BattleResult.Victory)
        {
            var config = new GameConfigProvider();
            missionTypes = config.GetNewAvailableMissionTypes(missionId);
            soldierClasses = config.GetNewAvailableSoldierClasses(missionId);
        }

        rewardView.Show(result.Reward, missionTypes, soldierClasses);
    }

    private void PlaySfx(BattleResult result)
    {
        // Total and partial defeat share the defeat sound; a result value not listed here plays
        // nothing.
        switch (result)
        {
            case BattleResult.TotalDefeat:
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.Defeat);
                break;

            case BattleResult.PartialDefeat:
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.Defeat);
                break;

            case BattleResult.Victory:
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.Victory);
                break;
        }
    }

    private void RewardView_Closed()
    {
        ShowBattleEndSoldiersResult();
    }
}
