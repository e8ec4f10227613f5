/*
 * Shows one soldier's post-battle details: identity, experience, kill and experience rewards,
 * skill slots, stats against the squad's active skills, and an animated avatar. Each show or
 * update call first destroys the previous avatar and skill objects, then rebuilds everything in
 * BasicSetup. Taps on broken skills and the heal action are raised as events carrying the shown
 * soldier's id. Only the battle and update paths set that id, so a replay showing opens plain
 * skill info instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers.Common;

[Obsolete("Wrong inheritance. This view does not show the stats of a soldier.")]
public sealed class BattleSoldierDetailsView : SoldierStatsView
{
#pragma warning disable 0649

	[SerializeField]
	private SoldierIdentityInfoView identityInfoView;

	[SerializeField]
	private GameObject[] activeSlots;

	[SerializeField]
	private UIEventButton backButton;

	[SerializeField]
	private SoldierExperienceView experienceView;

	[SerializeField]
	private GameObject skillTemplate;

	[SerializeField]
	private Transform soldierParent;

	[SerializeField]
	private UISoldierStateControl stateControl;

	[SerializeField]
	private UILabel woundTypeLabel;

	[SerializeField]
	private UILabel killsExpLabel;

#pragma warning restore 0649

	private GameObject soldierGo;
	/// <summary>
	/// Id of the army soldier behind the shown data; while it is null, repair and heal events are
	/// not raised.
	/// </summary>
	private int? showingSoldierId;

	private GameConfigProvider config = new GameConfigProvider();

	/// <summary>
	/// This view owns these objects and destroys them in ResetSoldier; skillViews holds the
	/// SkillView component of each one.
	/// </summary>
	private readonly List<GameObject> skillObjects = new List<GameObject>();

	private readonly List<SkillView> skillViews = new List<SkillView>();

	public event Action BackButtonClicked;

	public event Action<int> HealButtonClicked;

	public event Action<RepairSkillEventArgs> RepairSkillClicked;

	private void Start()
	{
		backButton.Click += BackButton_Click;
		stateControl.ActionClick += StateControl_ActionClick;
	}

	public void ShowFromBattle(SoldierBattleResultData data, IEnumerable<SoldierBattleResultData> squadData, Soldier soldier)
	{
		if (soldierGo)
		{
			ResetSoldier();
		}

		// Assigned after ResetSoldier, which clears it, so the new id is kept.
		showingSoldierId = soldier.Id;

		BasicSetup(data, squadData);

		woundTypeLabel.gameObject.SetActive(false);

		// The state control appears only for a wounded soldier, so the player can act on the wound
		// from this screen.
		if (soldier.Wound.Name == WoundName.None)
		{
			stateControl.gameObject.SetActive(false);
		}
		else
		{
			stateControl.gameObject.SetActive(true);
			stateControl.SetSoldier(soldier);
		}

		gameObject.SetActive(true);
	}

	public void ShowFromReplay(SoldierBattleResultData data, IEnumerable<SoldierBattleResultData> squadData)
	{
		if (soldierGo)
		{
			ResetSoldier();
		}

		BasicSetup(data, squadData);
		stateControl.gameObject.SetActive(false);
		// In a replay the wound is shown as text taken from the result data, because no live
		// soldier is passed in.
		if (data.WoundName != WoundName.None)
		{
			woundTypeLabel.gameObject.SetActive(true);
			woundTypeLabel.text = LocUtils.Wound.GetWoundName(data.WoundName);
		}
		else
		{
			woundTypeLabel.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);
	}

	public void HealSoldier()
	{
		stateControl.gameObject.SetActive(false);
	}

	public void UpdateSkillViews()
	{
		foreach (var skillView in skillViews)
		{
			skillView.UpdateView();
		}
	}

	public void UpdateSkillView(SkillSlot skillSlot)
	{
		// Matches by slot index and copies the weight and broken flag into the view's own skill
		// before redrawing; a slot with no view is ignored.
		var targetView = skillViews.FirstOrDefault(view => view.Skill.SlotIndex == skillSlot.Index);

		if (targetView != null)
		{
			targetView.Skill.Update(skillSlot.Skill.Weight, skillSlot.Skill.IsBroken);
			targetView.UpdateView();
		}
	}

	public void UpdateSoldier(int soldierId, SoldierBattleResultData soldierData, IEnumerable<SoldierBattleResultData> squadData)
	{
		if (soldierGo)
		{
			ResetSoldier();
		}

		showingSoldierId = soldierId;
		BasicSetup(soldierData, squadData);
	}

	private void ResetSoldier()
	{
		showingSoldierId = null;
		Destroy(soldierGo);

		foreach (var skillObject in skillObjects)
		{
			Destroy(skillObject);
		}

		skillObjects.Clear();
	}

	private void BasicSetup(SoldierBattleResultData data, IEnumerable<SoldierBattleResultData> squadData)
	{
		identityInfoView.Show(data);
		experienceView.UpdateView(data.Experience, config);
		var killsRewardTranslation = Loc.GetFormatedTranslation("TroopersListScreen", "KillsCount", data.KillsReward);
		var experienceTranslation = Loc.GetFormatedTranslation("Hints", "ExperienceHint", data.ExperienceReward);
		killsExpLabel.text = string.Format("{0}, {1}", killsRewardTranslation, experienceTranslation);

		var skillSlots = data.SkillSlots;

		// skillViews is cleared here rather than in ResetSoldier, so it lists only the views built
		// in this pass.
		skillViews.Clear();
		for (var i = 0; i < skillSlots.Count; i++)
		{
			// Slot i goes into activeSlots[i], so the prefab needs at least as many slots as the
			// soldier has skill slots.
			var skillObject = NGUITools.AddChild(activeSlots[i], skillTemplate);
			skillObjects.Add(skillObject);
			var skillView = skillObject.GetComponent<SkillView>();
			skillViews.Add(skillView);
			skillView.Initialize(skillSlots[i].Skill);
			skillView.IsDraggable = false;
			skillView.Tapped += SkillView_Tapped;
		}

		// Gathers the active skills of every soldier in squadData into one sequence for the stat
		// comparison.
		var enemySkillsFromAllSoldier = squadData.SelectMany(d => d.ActiveSkills);
		UpdateStats(data.Class, data, data.ActiveSkills, enemySkillsFromAllSoldier);

		var avatarState = data.IsDead ? AvatarState.Dead : AvatarState.Alive;
		var soldierLayerId = LayerMask.NameToLayer("NGUI_UI");
		var soldierAvatar = SoldierAssembler.CreateAnimatedSoldier(data, data, soldierLayerId, avatarState);

		soldierGo = soldierAvatar.gameObject;
		soldierGo.transform.SetParent(soldierParent);
		soldierGo.transform.Reset();
	}

	private void SkillView_Tapped(Skill skill)
	{
		if (skill.IsBroken)
		{
			if (showingSoldierId.HasValue)
			{
				// With no id the tap falls back to the info popup, the same as for an intact
				// skill.
				OnRepairSkillClicked(new RepairSkillEventArgs(skill, showingSoldierId.Value));
			}
			else
			{
				PopupManager.ShowSkillInfo(skill);
			}
		}
		else
		{
			PopupManager.ShowSkillInfo(skill);
		}
	}

	private void BackButton_Click()
	{
		OnBackButtonClicked();
	}

	private void StateControl_ActionClick(SoldierState state)
	{
		// Only the Healing action for a known soldier raises HealButtonClicked.
		if (state == SoldierState.Healing && showingSoldierId.HasValue)
		{
			OnHealButtonClicked(showingSoldierId.Value);
		}
	}

	private void OnBackButtonClicked()
	{
		// The handler is copied to a local first, so an unsubscribe between the null check and the
		// call cannot leave it null.
		var handler = BackButtonClicked;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnHealButtonClicked(int soldierId)
	{
		var handler = HealButtonClicked;
		if (handler != null)
		{
			handler(soldierId);
		}
	}

	private void OnRepairSkillClicked(RepairSkillEventArgs e)
	{
		var handler = RepairSkillClicked;
		if (handler != null)
		{
			handler(e);
		}
	}
}
