/*
 * Hosts the end-of-battle squad list and its Home, Continue, Replay and Repair buttons, and
 * re-raises their clicks and the squad list's soldier and skill events as its own. Awake hides the
 * button panel and the top panel. Initialize stores the squad, marks the view initialized and
 * slides the panels in, then fills the squad list only after the button animation's duration.
 * Showing or hiding the replay and repair buttons re-lays out the button table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleSoldiersStatsView : MonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	private UITransition buttonsShifter;

	[SerializeField]
	private SquadView squadView;

	[SerializeField]
	private UIEventButton homeButton;

	[SerializeField]
	private UIEventButton continueButton;

	[SerializeField]
	private UIEventButton replayButton;

	[SerializeField]
	private UIEventButton repairButton;

	[SerializeField]
	private GameObject replayButtonObject;

	[SerializeField]
	private GameObject repairButtonObject;

	[SerializeField]
	private UITable table;
#pragma warning restore 0649

	/// <summary>
	/// The squad data passed to Initialize, kept so the delayed coroutine can hand it to the squad
	/// list.
	/// </summary>
	private IList<SoldierBattleResultData> squad;

	public event Action HomeButtonClick;
	public event Action ContinueButtonClick;
	public event Action ReplayButtonClick;
	public event Action RepairButtonClick;

	public event Action<SoldierBattleResultData> SoldierSelected;

	public event Action<RepairSkillEventArgs> RepairSkillClicked;

	private TopPanelPresenter TopPanelViewPresenter { get { return Singleton<TopPanelPresenter>.Instance; } }

	public bool IsInitialized { get; private set; }

	private void Awake()
	{
		// Both panels start hidden so Show can animate them in.
		buttonsShifter.Hide(true);
		TopPanelViewPresenter.Hide(false);

		replayButton.Click += ReplayButton_Click;
		repairButton.Click += RepairButton_Click;
		homeButton.Click += Home_ButtonClick;
		continueButton.Click += ContinueButton_Click;

		squadView.SoldierSelected += SquadView_SoldierSelected;
		squadView.RepairSkillClicked += SquadView_RepairSkillClicked;
	}

	public void Initialize(IList<SoldierBattleResultData> squad)
	{
		this.squad = squad;
		IsInitialized = true;

		Show();
	}

	public void HealSoldier(int soldierId)
	{
		squadView.HealSoldier(soldierId);
	}

	public void UpdateSoldier(int soldierId, SoldierBattleResultData soldierData)
	{
		squadView.UpdateSoldier(soldierId, soldierData);
	}

	public void ShowReplayButton()
	{
		replayButtonObject.SetActive(true);
		// The table is repositioned so the remaining buttons close the gap left by a hidden one.
		table.Reposition();
	}

	public void HideReplayButton()
	{
		replayButtonObject.SetActive(false);
		table.Reposition();
	}

	public void ShowRepairButton()
	{
		repairButtonObject.SetActive(true);
		table.Reposition();
	}

	public void HideRepairButton()
	{
		repairButtonObject.SetActive(false);
		table.Reposition();
	}

	public void UpdateView()
	{
		squadView.UpdateView();
	}

	private void Show()
	{
		// The panels are shown only if they are hidden, but the squad list is filled on every
		// call.
		if (!buttonsShifter.IsVisible)
		{
			buttonsShifter.Show(false);
			TopPanelViewPresenter.Show(true);
		}

		StartCoroutine(ShowViewDelayed(buttonsShifter.AnimDuration));
	}

	private IEnumerator ShowViewDelayed(float delay)
	{
		// Waits out the button slide so the list fills after it; a 0.5-second animation delays the
		// fill by 0.5 seconds.
		yield return new WaitForSeconds(delay);
		squadView.Initialize(squad);
	}

	private void Home_ButtonClick()
	{
		OnHomeButtonClick();
	}

	private void ContinueButton_Click()
	{
		OnContinueButtonClick();
	}

	private void ReplayButton_Click()
	{
		OnReplayButtonClick();
	}

	private void RepairButton_Click()
	{
		OnRepairButtonClick();
	}

	private void SquadView_SoldierSelected(SoldierBattleResultData e)
	{
		OnSoldierSelected(e);
	}

	private void SquadView_RepairSkillClicked(RepairSkillEventArgs e)
	{
		OnRepairSkillClicked(e);
	}

	private void OnHomeButtonClick()
	{
		var handler = HomeButtonClick;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnContinueButtonClick()
	{
		var handler = ContinueButtonClick;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnReplayButtonClick()
	{
		var handler = ReplayButtonClick;
		if (handler != null)
		{
			handler();
		}
	}

	private void OnSoldierSelected(SoldierBattleResultData data)
	{
		var handler = SoldierSelected;
		if (handler != null)
		{
			handler(data);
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

	private void OnRepairButtonClick()
	{
		var handler = RepairButtonClick;
		if (handler != null)
		{
			handler();
		}
	}
}
