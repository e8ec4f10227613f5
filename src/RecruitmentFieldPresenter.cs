/*
 * Connects the recruitment field view to the player's recruitment field. Each view click either
 * starts a paid request for new rookies or sends the camera back to the command center. A paid
 * request goes through a money check, a price confirmation popup, then GenerateRookies with a
 * progress HUD shown. The HUD is hidden and the view refreshed when the field raises
 * NewRookiesArrived, which this class hears only between Activate and Deactivate. Awake caches the
 * army, field and config from the current player, so GameContext must already hold a game when
 * this component wakes.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class RecruitmentFieldPresenter : MonoBehaviour
{
	/// <summary>
	/// The summon (reroll) button is shown only from this campaign mission index upward and only
	/// with a non-empty army: at index 2 it is hidden, at 3 it appears.
	/// </summary>
	private const int MIN_MISSION_INDEX_FOR_ENABLE_REROLL_BUTTON = 3;

	[SerializeField]
	private RecruitmentFieldView recruitmentFieldView;

	private Army army;
	private RecruitmentField recruitmentField;
	private Type screenToShowAfterNavigation;

	private RecruitingFieldConfig recruitmentFieldConfig;

	/// <summary>
	/// True only when the army holds at least one soldier.
	/// </summary>
	public bool IsGestureNavigationEnabled => army.Soldiers.Length > 0;

	SoldierRecruitmentController SoldierRecruitmentController => Singleton<SoldierRecruitmentController>.Instance;
	MenuScreensController ScreensController => Singleton<MenuScreensController>.Instance;
	MilitaryBaseCameraManager MilitaryBaseCameraManager => Singleton<MilitaryBaseCameraManager>.Instance;
	Player Player => GameContext.Game.Player;

	void Awake()
	{
		var player = GameContext.Game.Player;
		army = player.Army;
		recruitmentField = player.RecruitmentField;
		recruitmentFieldConfig = new GameConfigProvider().RecruitingFieldConfig;
	}

	void Start()
	{

		recruitmentFieldView.HomeButtonClick += RecruitmentFieldView_HomeButtonClick;
		recruitmentFieldView.SummonButtonClick += RecruitmentFieldView_SummonButtonClick;
	}
	void OnDestroy()
	{
		recruitmentFieldView.HomeButtonClick -= RecruitmentFieldView_HomeButtonClick;
		recruitmentFieldView.SummonButtonClick -= RecruitmentFieldView_SummonButtonClick;
	}

	public void UpdateView()
	{
		recruitmentFieldView.Setup(recruitmentFieldConfig.GenerateRookiesCost);
		recruitmentFieldView.SetTimer(recruitmentField.NewRookiewArriveCountdown);

		var isRerollingAllowed = !army.IsEmpty && Player.Campaign.CurrentMissionIndex >= MIN_MISSION_INDEX_FOR_ENABLE_REROLL_BUTTON;
		recruitmentFieldView.SetEnabledRerollRookiesButton(isRerollingAllowed);

		// Runs on every refresh, including the one triggered when new rookies arrive.
		LazyPersistentSingleton<RecruitmentFieldNewArrivalsStorage>.Instance.StoreNewArrivalsList();
	}

	public void Activate()
	{
		recruitmentField.NewRookiesArrived += RecruitmentField_NewRookiesArrived;
	}

	public void Deactivate()
	{
		recruitmentField.NewRookiesArrived -= RecruitmentField_NewRookiesArrived;
	}

	public void NavigateToBaseOverview()
	{
		ScreensController.HideCurrentScreen();
		// Subscribes before NavigateTo so the CameraAnchored event raised on arrival is not
		// missed; the handler unsubscribes itself, so each navigation shows the screen once.
		MilitaryBaseCameraManager.CameraAnchored += CameraManager_CameraAnchored;
		// Kept in a field because the screen is shown later from the camera callback, not here.
		screenToShowAfterNavigation = typeof(RoomScreen);
		MilitaryBaseCameraManager.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);
		SoldierRecruitmentController.DeselectAll();
	}

	private bool IsEnoughMoney()
	{
		var price = recruitmentFieldConfig.GenerateRookiesCost;
		var playerResources = GameContext.Game.Player.Resources;
		// Checks against the same config cost that the popup and the shortfall dialog display.
		return playerResources.Money.IsEnough(price);
	}

	private void ShowRequestNewRookiesConfirmationPopup()
	{
		var price = Price.FromMoney(recruitmentFieldConfig.GenerateRookiesCost);
		var title = Loc.GetTranslation("PopupConfirm", "RequestNewRookiesTitle");

		var messageFormat = Loc.GetTranslation("PopupConfirm", "RequestNewRookiesMessage");
		var message = string.Format(messageFormat, price.Formatted);
		PopupManager.ShowPriceConfirmationDialog(title, message, price, OnRequestNewRookiesPopupClosed, ConfirmPopupIcon.Alert, false);
	}

	private void OnRequestNewRookiesPopupClosed(DialogResult result)
	{
		// Any other result leaves the recruitment field unchanged.
		if (result == DialogResult.Yes)
		{
			RequestNewRookies();
		}
	}

	private void RequestNewRookies()
	{
		recruitmentField.GenerateRookies();
		// The HUD stays up until NewRookiesArrived is handled, which only happens while Activate
		// is in effect.
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
	}

	private void RecruitmentField_NewRookiesArrived()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		UpdateView();
	}

	private void CameraManager_CameraAnchored(CameraAnchor anchor)
	{
		// Removed first so a later anchoring from elsewhere does not reopen the stored screen.
		MilitaryBaseCameraManager.CameraAnchored -= CameraManager_CameraAnchored;
		ScreensController.ShowScreen(screenToShowAfterNavigation);
	}

	private void RecruitmentFieldView_SummonButtonClick()
	{
		if (IsEnoughMoney())
		{
			ShowRequestNewRookiesConfirmationPopup();
		}
		else
		{
			PopupManager.ShowCannotCoverPriceDialog(Price.FromMoney(recruitmentFieldConfig.GenerateRookiesCost), null);
		}
	}

	private void RecruitmentFieldView_HomeButtonClick()
	{
		NavigateToBaseOverview();
	}
}
