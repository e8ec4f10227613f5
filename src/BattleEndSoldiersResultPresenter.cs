/*
 * Drives the end-of-battle soldier results screen. It hands the battle's post-battle soldier data
 * to BattleSoldiersStatsView, decides whether the replay and ad-repair buttons are shown, and
 * turns the view's events into navigation, popups and rewarded-video repairs. ShowView subscribes
 * to each army soldier's status changes and to the army's skill-repair event, and HideView removes
 * the same handlers, so the two calls must be paired. Continue and Home first try to play a
 * campaign or VIP campaign cutscene after a win, and they navigate away only when no cutscene is
 * shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public sealed class BattleEndSoldiersResultPresenter : MonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	private BattleSoldiersStatsView battleSoldierStatsView;
#pragma warning restore 0649

	/// <summary>
	/// Set when the player asks to repair every broken skill with one video. It makes
	/// Army_SkillsRepaired show the repair-all hint and stays set until the next ShowView resets
	/// it.
	/// </summary>
	private bool repairAllSkillsMode;

	private Player Player { get { return GameContext.Game.Player; } }

	private Battle Battle { get { return Location.Battle; } }

	/// <summary>
	/// The current location is cast to BattleLocation, so every member built on it assumes the
	/// screen is used only while the game is in a battle location.
	/// </summary>
	private BattleLocation Location { get { return (BattleLocation)GameContext.Game.CurrentLocation; } }

	private RewardedVideoController RewardedVideoController { get { return LazyPersistentSingleton<RewardedVideoController>.Instance; } }

	private void Awake()
	{
		// These are subscribed once per component lifetime, so ShowView can run many times without
		// adding them again.
		battleSoldierStatsView.HomeButtonClick += BattleStatsView_HomeButtonClick;
		battleSoldierStatsView.ContinueButtonClick += BattleStatsView_ContinueButtonClick;
		battleSoldierStatsView.ReplayButtonClick += BattleStatsView_ReplayButtonClick;
		battleSoldierStatsView.RepairButtonClick += BattleSoldierStatsView_RepairButtonClick;
		battleSoldierStatsView.SoldierSelected += BattleSoldierStatsView_SoldierSelected;
		battleSoldierStatsView.RepairSkillClicked += BattleSoldierStatsView_RepairSkillClicked;
	}

	public void ShowView()
	{
		repairAllSkillsMode = false;
		// The first showing hands over the squad data; later showings only refresh what the view
		// already holds.
		if (battleSoldierStatsView.IsInitialized)
		{
			battleSoldierStatsView.UpdateView();
		}
		else
		{
			battleSoldierStatsView.Initialize(Battle.Result.PlayerSoldiersStateAfterBattle);
		}

		SetupReplayButton();
		SetupRepairButton();

		foreach (var soldier in Player.Army.Soldiers)
		{
			soldier.StatusChanged += Soldier_StatusChanged;
		}

		Player.Army.SkillsRepaired += Army_SkillsRepaired;
	}

	public void HideView()
	{
		foreach (var soldier in Player.Army.Soldiers)
		{
			soldier.StatusChanged -= Soldier_StatusChanged;
		}

		Player.Army.SkillsRepaired -= Army_SkillsRepaired;
	}

	public void GoToCommandCenter()
	{
		if (!TryShowCutscene())
		{
			PersistentGenericSingleton<TimeScaleController>.Instance.ResetSpeedUpMultiplier();
			Location.GoToCommandCenter();
		}
	}

	private void SetupRepairButton()
	{
		// The button needs all three conditions: an ad repair is available, at least one soldier
		// still has a broken skill, and the battle is a first-time playback. A replay with broken
		// skills still hides it.
		var isRepairAvailable =
			RewardedVideoController.IsAdRepairAvailable
			&& PlayerHasBrokenSkills()
			&& Location.Battle.Settings.BattlePlaybackType == BattlePlaybackType.FirstTime;

		if (isRepairAvailable)
		{
			battleSoldierStatsView.ShowRepairButton();
		}
		else
		{
			battleSoldierStatsView.HideRepairButton();
		}
	}

	private void SetupReplayButton()
	{
		// Multiwave battles get no replay button.
		var showReplay = !Battle.Settings.IsMultiwaveBattle;

		if (showReplay)
		{
			battleSoldierStatsView.ShowReplayButton();
		}
		else
		{
			battleSoldierStatsView.HideReplayButton();
		}
	}

	private bool PlayerHasBrokenSkills()
	{
		foreach (var soldier in Location.Battle.Result.PlayerSoldiersStateAfterBattle)
		{
			if (soldier.BrokenSkills.Length > 0)
			{
				return true;
			}
		}

		return false;
	}

	private bool TryShowCutscene()
	{
		var missionId = Battle.Settings.MissionId;
		var missionType = missionId.GetMissionTypeById();

		switch (missionType)
		{
			case MissionType.Campaign:
				return TryShowCampaignCutscene(missionId);
			case MissionType.VipCampaign:
				return TryShowVipCampaignCutscene();
			default:
				return false;
		}
	}

	private bool TryShowVipCampaignCutscene()
	{
		var configProvider = new GameConfigProvider();
		// True only when exactly one mission of the current stage is completed, that is, the
		// mission just won is the first one finished in that stage.
		var isFirstCompletedMissionInStage = Player.VipCampaignChain.CurrentStage.Missions.Count(m => m.IsCompleted) == 1;
		var unlocksCheCutscene = configProvider.IsVipCampaignUnlockChe(Player.VipCampaignChain.CurrentCampaign.Id, Player.VipCampaignChain.CurrentStage.Id, Player.VipCampaignChain.Count);
		var isVictory = Battle.Result != null && Battle.Result.PlayerBattleResult == BattleResult.Win;
		if (isVictory && unlocksCheCutscene && isFirstCompletedMissionInStage)
		{
			// The squad is copied into a new list before it is handed to the story manager.
			List<BattleSoldier> soldiers = new List<BattleSoldier>(Battle.PlayerSquad.Soldiers);
			if (Battle.Result.PlayerBattleResult == BattleResult.Win)
			{
				PersistentGenericSingleton<Tutorial.StoryManager>.Instance.ShowCheRevealCutscene(soldiers);
				return true;
			}
		}

		return false;
	}

	private bool TryShowCampaignCutscene(string missionId)
	{
		var configProvider = new GameConfigProvider();
		// A null id means the mission has no cutscene, and a lost or drawn battle also falls
		// through to normal navigation.
		var campaignCutsceneId = configProvider.GetCampaignCutsceneId(missionId);
		if (campaignCutsceneId != null && Battle.Result.PlayerBattleResult == BattleResult.Win)
		{
			List<BattleSoldier> soldiers = new List<BattleSoldier>(Battle.PlayerSquad.Soldiers);
			PersistentGenericSingleton<Tutorial.StoryManager>.Instance.ShowCampaignCutscene(campaignCutsceneId, soldiers);
			return true;
		}

		return false;
	}

	private Soldier FindSoldierInArmy(int soldierId)
	{
		// Returns null and logs a warning when the id is not in the army; callers skip their work
		// in that case.
		var soldier = Player.Army.Soldiers.FirstOrDefault(_ => _.Id == soldierId);

		if (soldier == null)
		{
			Logger.LogWarning(string.Format("Can't find soldier with Id: {0}", soldierId), "BATTLE");
		}

		return soldier;
	}

	private void BattleSoldierStatsView_RepairButtonClick()
	{
		// Every soldier's broken skills go into one list. For example, two soldiers with two and
		// one broken skills give three entries, all repaired by a single video.
		var brokenSkills = new List<BrokenSkill>();

		foreach (var soldier in Location.Battle.Result.PlayerSoldiersStateAfterBattle)
		{
			foreach (var skill in soldier.BrokenSkills)
			{
				brokenSkills.Add(new BrokenSkill(soldier.Id, skill));
			}
		}

		repairAllSkillsMode = true;

		RewardedVideoController.ShowRepairVideo(brokenSkills.ToArray());
		// The button is hidden at once. SetupRepairButton shows it again after a repair event only
		// if broken skills remain and an ad repair is still available.
		battleSoldierStatsView.HideRepairButton();
	}

	private void BattleStatsView_ReplayButtonClick()
	{
		AnalyticLogger.LogReplay(AnalyticLogger.ReplaySource.AfterAttack);
		Location.ReplayBattle();
	}

	private void BattleStatsView_ContinueButtonClick()
	{
		if (!TryShowCutscene())
		{
			PersistentGenericSingleton<TimeScaleController>.Instance.ResetSpeedUpMultiplier();
			Location.GoToBattleMap();
		}
	}

	private void BattleStatsView_HomeButtonClick()
	{
		GoToCommandCenter();
	}

	private void BattleSoldierStatsView_SoldierSelected(SoldierBattleResultData soldierData)
	{
		MenuScreensController.Battle.ShowBattleEndSoldierParameters(soldierData);
	}

	private void BattleSoldierStatsView_RepairSkillClicked(RepairSkillEventArgs e)
	{
		var soldier = FindSoldierInArmy(e.SolderId);

		if (soldier != null)
		{
			// The popup gets the army soldier rather than the battle-result copy, and it is told
			// whether an ad repair can be offered.
			PopupManager.ShowSkillRepair(soldier, new BrokenSkill(soldier.Id, e.Skill), null, RewardedVideoController.IsAdRepairAvailable);
		}
	}

	private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
	{
		var soldier = FindSoldierInArmy(e.Soldier.Id);
		// Healing shows in the view only outside replays, and only once the army soldier's wound
		// is None.
		var isHealed = soldier != null && Battle.Settings.BattlePlaybackType != BattlePlaybackType.Replay && soldier.Wound.Name == WoundName.None;

		if (isHealed)
		{
			battleSoldierStatsView.HealSoldier(soldier.Id);
		}
	}

	private void Army_SkillsRepaired(IEnumerable<BrokenSkill> skills)
	{
		foreach (var brokenSkill in skills)
		{
			// Each repair is matched back to the result data first by soldier id, then by skill
			// slot index; entries with no match are skipped silently.
			var soldierData = Battle.Result.PlayerSoldiersStateAfterBattle.FirstOrDefault(soldier => soldier.Id == brokenSkill.SoldierId);

			if (soldierData != null)
			{
				var repairedSkillSlot = soldierData.SkillSlots.FirstOrDefault(slot => slot.Index == brokenSkill.Skill.SlotIndex);

				if (repairedSkillSlot != null)
				{
					var repairedSkill = repairedSkillSlot.Skill;
					repairedSkill.Update(false);

					// Drops the repaired slot from the broken list. For example, broken slots 1
					// and 3 with slot 3 repaired leave only slot 1, which PlayerHasBrokenSkills
					// then still counts.
					soldierData.BrokenSkills = soldierData.BrokenSkills.Where(skill => skill.SlotIndex != repairedSkillSlot.Index).ToArray();

					battleSoldierStatsView.UpdateSoldier(brokenSkill.SoldierId, soldierData);
				}
			}
		}

		if (repairAllSkillsMode)
		{
			Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "SkillAllVideoRepairHint"), Color.white);
		}

		// Re-evaluated after each repair batch, so the button disappears once no broken skills are
		// left.
		SetupRepairButton();
	}
}
