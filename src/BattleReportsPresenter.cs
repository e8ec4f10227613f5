/*
 * Drives the battle reports list. SetupReports either redraws from the history already held, or
 * shows the ProgressHUD, clears the lists and asks BattlesHistory to load; BattlesHistoryLoaded
 * then hides the HUD and fills the view. A revenge click asks for the opponent. A shield error
 * ends in a hint, while success closes the reports popup, hides the current screen and moves the
 * camera to the map, where the stored opponent is shown once the camera anchors. Replay and
 * collect clicks are passed to BattlesHistory, and a successful login reloads the list while the
 * view is visible.
 */
using System.Collections.Generic;

using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class BattleReportsPresenter : MonoBehaviour
{
	[SerializeField]
	private BattleReportsView view;

	private BattlesHistory battlesHistory;

	private bool areListsInitialized;

	private Game game;

	/// <summary>
	/// Holds the opponent from OpponentReceivedSuccessfully until the camera reaches the map,
	/// because the anchored handler receives only the anchor.
	/// </summary>
	private OpponentData opponentToShow;

	private Army army;

	private MilitaryBaseCameraManager CameraManager
	{
		get
		{
			return Singleton<MilitaryBaseCameraManager>.Instance;
		}
	}

	private void Awake()
	{
		game = GameContext.Game;
		battlesHistory = game.BattleHistory;
		army = game.Player.Army;
		// View clicks are wired once here; the BattlesHistory and login handlers are added in
		// Start and removed in OnDestroy.
		view.RevengeButtonClick += View_RevengeButtonClick;
		view.ReplayButtonClick += View_ReplayButtonClick;
		view.CollectButtonClick += View_CollectButtonClick;
	}

	private void Start()
	{
		AddEventHandlers();
	}

	private void OnDestroy()
	{
		RemoveEventHandlers();
	}

	public void SetupReports()
	{
		if (battlesHistory.IsHistoryUpToDate)
		{
			UpdateView();
		}
		else
		{
			LoadBattleReports();
		}
	}

	private void AddEventHandlers()
	{
		game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
		battlesHistory.BattlesHistoryLoaded += BattlesHistory_BattlesHistoryLoaded;
		battlesHistory.OpponentHasShieldError += BattlesHistory_OpponentHasShieldError;
		battlesHistory.OpponentReceivedSuccessfully += BattleHistory_OpponentReceivedSuccessfully;
		battlesHistory.BattleReplayLoadedSuccessfully += BattlesHistory_BattleReplayLoaded;
	}

	private void RemoveEventHandlers()
	{
		game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
		battlesHistory.BattlesHistoryLoaded -= BattlesHistory_BattlesHistoryLoaded;
		battlesHistory.OpponentHasShieldError -= BattlesHistory_OpponentHasShieldError;
		battlesHistory.OpponentReceivedSuccessfully -= BattleHistory_OpponentReceivedSuccessfully;
		battlesHistory.BattleReplayLoadedSuccessfully -= BattlesHistory_BattleReplayLoaded;
	}

	private void LoadBattleReports()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		view.ClearLists();
		battlesHistory.LoadHistory();
	}

	private void UpdateView()
	{
		IEnumerable<BattleReport> reports = battlesHistory.BattleReports;
		view.UpdateLists(reports);
	}

	private void NavigateToBattleTable()
	{
		// The handler removes itself on the first anchoring, so each navigation shows the opponent
		// once.
		CameraManager.CameraAnchored += CameraManager_CameraAnchored;
		CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.Map);
	}

	private void View_RevengeButtonClick(RevengeButtonClickEventArgs e)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		battlesHistory.GetOpponent(e.OpponentId, e.BattleId);
	}

	private void View_ReplayButtonClick(string battleId)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		battlesHistory.ReplayBattle(battleId);
	}

	private void View_CollectButtonClick(CollectDefenseRewardEventArgs e)
	{
		// Unlike revenge and replay, no ProgressHUD is shown here, so no completion event is
		// waited for.
		battlesHistory.CollectDefenseReward(e.BattleId);
	}

	private void CameraManager_CameraAnchored(CameraAnchor anchor)
	{
		CameraManager.CameraAnchored -= CameraManager_CameraAnchored;
		if (army.HasReadyFightersWithBrokenSkills)
		{
			Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "HintReadyFightersWithBrokenSkills"), Color.yellow);
		}
		MenuScreensController.MilitaryBase.ShowRevengeOpponent(opponentToShow);
	}

	private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
	{
		// Reloads only when the list is on screen; otherwise the next SetupReports checks
		// IsHistoryUpToDate and loads then.
		if (view.IsVisible)
		{
			LoadBattleReports();
		}
	}

	private void BattlesHistory_BattlesHistoryLoaded()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		UpdateView();
	}

	private void BattlesHistory_OpponentHasShieldError()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("PopupConfirm", "CanNotAttackMessage"), Color.white);
	}

	private void BattleHistory_OpponentReceivedSuccessfully(OpponentData opponentData)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		PopupManager.HidePopup<PopupBattleReports>();
		opponentToShow = opponentData;
		Singleton<MenuScreensController>.Instance.HideCurrentScreen();
		NavigateToBattleTable();
	}

	private void BattlesHistory_BattleReplayLoaded()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
	}
}
