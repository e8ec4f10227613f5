/*
 * Shows one soldier's details after a battle and handles the heal, skill-repair, switch and back
 * actions on that screen. Setup feeds the switcher the post-battle soldier states, shows the given
 * soldier and subscribes to StatusChanged on every army soldier. ResetPresenter removes those
 * subscriptions, so the two calls must be paired. First-time and replay-from-battle playback show
 * a live army Soldier, or a temporary one built from the result data. Replay playback shows only
 * the result data. Skill repairs update both the view and the stored battle result.
 */
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class BattleEndSoldierParametersPresenter : MonoBehaviour
{
    [SerializeField]
    private BattleSoldierDetailsView battleSoldierDetailsView;

    [SerializeField]
    private ResultBattleSoldierSwitcher soldiersSwitcher;

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private Battle Battle
    {
        get { return ((BattleLocation)GameContext.Game.CurrentLocation).Battle; }
    }

    private RewardedVideoController RewardedVideoController
    {
        get { return LazyPersistentSingleton<RewardedVideoController>.Instance; }
    }

    private void Awake()
    {
        battleSoldierDetailsView.BackButtonClicked += BattleSoldierDetailsView_BackButtonClicked;
        battleSoldierDetailsView.HealButtonClicked += BattleSoldierDetailsView_HealButtonClicked;
        battleSoldierDetailsView.RepairSkillClicked += RepairSkillClicked;
        soldiersSwitcher.MovedBackward += SoldiersSwitcher_Switched;
        soldiersSwitcher.MovedForward += SoldiersSwitcher_Switched;
    }

    /// <summary>
    /// Calling Setup again without ResetPresenter subscribes each soldier twice, so the status
    /// handler would run twice per change. Soldiers added to the army after Setup are not
    /// subscribed.
    /// </summary>
    public void Setup(SoldierBattleResultData soldierBattleResult)
    {
        soldiersSwitcher.Initialize(Battle.Result.PlayerSoldiersStateAfterBattle);
        ShowSoldier(soldierBattleResult);
        foreach (var soldier in Player.Army.Soldiers)
        {
            soldier.StatusChanged += Soldier_StatusChanged;
        }
    }

    public void ResetPresenter()
    {
        foreach (var soldier in Player.Army.Soldiers)
        {
            soldier.StatusChanged -= Soldier_StatusChanged;
        }
    }

    public void ShowBattleEndSoldiersResult()
    {
        MenuScreensController.Battle.ShowBattleEndSoldiersResult();
    }

    private void ShowSoldier(SoldierBattleResultData soldierData)
    {
        soldiersSwitcher.SetCurrentObject(soldierData);

        // A playback type not listed here throws ArgumentOutOfRangeException.
        switch (Battle.Settings.BattlePlaybackType)
        {
            case BattlePlaybackType.FirstTime:
            case BattlePlaybackType.ReplayFromBattle:
                ShowViewFromBattleState(soldierData);
                break;

            case BattlePlaybackType.Replay:
                ShowViewReplayState(soldierData);
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void ShowViewReplayState(SoldierBattleResultData data)
    {
        battleSoldierDetailsView.ShowFromReplay(data, Battle.Result.PlayerSoldiersStateAfterBattle);
    }

    private void ShowViewFromBattleState(SoldierBattleResultData data)
    {
        // A soldier missing from the army logs a warning in FindSoldierInArmy and is replaced by a
        // temporary Soldier built from the result data.
        var soldier = FindSoldierInArmy(data.Id);
        if (soldier == null)
        {
            soldier = MakeSoldierFromSoldierBattleResultData(data);
        }

        battleSoldierDetailsView.ShowFromBattle(data, Battle.Result.PlayerSoldiersStateAfterBattle, soldier);
    }

    /// <summary>
    /// The temporary soldier is Healthy, keeps the result's wound and id, is marked as a fighter,
    /// has zero-value training and no skill slots, and is never added to the army.
    /// </summary>
    private Soldier MakeSoldierFromSoldierBattleResultData(SoldierBattleResultData data)
    {
        var training = new Training(new QuickTimer(), 0);
        var tempSoldierData = new SoldierData
        {
            Wound = data.Wound,
            Id = data.Id,
            Status = SoldierStatus.Healthy,
            IsFighter = true,
            Training = training,
            SkillSlots = new System.Collections.Generic.List<SkillSlot>()
        };
        var soldier = new Soldier(tempSoldierData, null, Player.Resources, new GameConfigProvider());
        return soldier;
    }

    private Soldier FindSoldierInArmy(int soldierId)
    {
        // Matches on Id and returns the first match, or null after logging a warning.
        var soldier = Player.Army.Soldiers.FirstOrDefault(armySoldier => armySoldier.Id == soldierId);
        if (soldier == null)
        {
            Logger.LogWarning(string.Format("Can't find soldier with Id:{0}", soldierId), "BATTLE");
        }

        return soldier;
    }

    private void BattleSoldierDetailsView_BackButtonClicked()
    {
        ShowBattleEndSoldiersResult();
    }

    private void SoldiersSwitcher_Switched(SoldierBattleResultData soldierData)
    {
        ShowSoldier(soldierData);
    }

    /// <summary>
    /// The progress HUD shown here is hidden in Soldier_StatusChanged only once the soldier reports
    /// no wound outside replay; a soldier not in the army does nothing.
    /// </summary>
    private void BattleSoldierDetailsView_HealButtonClicked(int soldierId)
    {
        var soldier = FindSoldierInArmy(soldierId);
        if (soldier != null)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            soldier.SendCompleteHealingRequest();
        }
    }

    private void RepairSkillClicked(RepairSkillEventArgs e)
    {
        var solder = FindSoldierInArmy(e.SolderId);
        if (solder != null)
        {
            // The repair popup receives the soldier, a broken-skill record, a callback with the
            // repaired slot and the soldier id, and whether an ad-based repair is available.
            PopupManager.ShowSkillRepair(solder, new BrokenSkill(solder.Id, e.Skill), slot =>
            {
                SkillRepairedEventHandler(slot, e.SolderId);
            }, RewardedVideoController.IsAdRepairAvailable);
        }
    }

    private void SkillRepairedEventHandler(SkillSlot skillSlot, int solderId)
    {
        battleSoldierDetailsView.UpdateSkillView(skillSlot);
        // First throws if the soldier id is absent from the post-battle states, so the id must
        // come from that list.
        var resultSolder = Battle.Result.PlayerSoldiersStateAfterBattle.First(soldier => soldier.Id == solderId);
        var repairedSkillSlot = resultSolder.SkillSlots.FirstOrDefault(slot => slot.Index == skillSlot.Index);
        if (repairedSkillSlot != null)
        {
            var skill = repairedSkillSlot.Skill;
            // Copies the repaired weight into the result's skill and removes every broken-skill
            // entry for that slot index before refreshing the view.
            skill.Update(skillSlot.Skill.Weight, false);
            resultSolder.BrokenSkills = (from brokenSkill in resultSolder.BrokenSkills where brokenSkill.SlotIndex != repairedSkillSlot.Index select brokenSkill).ToArray();
            battleSoldierDetailsView.UpdateSoldier(solderId, resultSolder, Battle.Result.PlayerSoldiersStateAfterBattle);
        }
    }

    private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
    {
        var soldier = FindSoldierInArmy(e.Soldier.Id);
        // Healing is applied only for a soldier still in the army, outside replay playback, and
        // once the soldier's wound is None.
        if (soldier != null && Battle.Settings.BattlePlaybackType != BattlePlaybackType.Replay &&
            soldier.Wound.Name == WoundName.None)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
            Battle.HealSoldier(soldier.Id);
            battleSoldierDetailsView.HealSoldier();
        }
    }
}
