/*
 * Keeps the military base room HUD in step with game state and routes its buttons to camera moves.
 * UpdateView reads every counter, marker and button state from the player, inbox, battle history,
 * shop, inventory, army and two new-arrival stores and pushes them to the view. Model events
 * registered while the component is enabled refresh only the part they affect, and Player.Updated
 * redraws everything. Recruit and attack clicks hide the current screen, store the screen to open
 * in onNavigationFinished and move the camera; the one-shot CameraAnchored handler runs that
 * action when the camera arrives.
 */
using System;

using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class MilitaryBaseRoomPresenter : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Object, which is responsible for the way of representing of the room UI.")]
	private MilitaryBaseRoomView view;

	private Game game;

	private Player player;

	private Shop shop;

	private BattlesHistory battlesHistory;

	private Inbox inbox;

	/// <summary>
	/// Action to run once the camera reaches its target; it is set before NavigateTo and cleared
	/// after it runs.
	/// </summary>
	private Action onNavigationFinished;

	private Inventory inventory;

	/// <summary>
	/// Static, so it is shared by all instances: only the first Start in the running app may open
	/// the inbox popup.
	/// </summary>
	private static bool isFirstStart = true;

	private MenuScreensController ScreensController
	{
		get
		{
			return Singleton<MenuScreensController>.Instance;
		}
	}

	private SocialConnections SocialConnections
	{
		get
		{
			return game.Player.SocialConnections;
		}
	}

	private MilitaryBaseCameraManager CameraManager
	{
		get
		{
			return Singleton<MilitaryBaseCameraManager>.Instance;
		}
	}

	private Army Army
	{
		get
		{
			return GameContext.Game.Player.Army;
		}
	}

	/// <summary>
	/// Awake runs before OnEnable, so these fields are set before AddEventHandlers uses them.
	/// </summary>
	private void Awake()
	{
		game = GameContext.Game;
		battlesHistory = game.BattleHistory;
		player = game.Player;
		shop = game.Shop;
		inbox = player.Inbox;
		inventory = player.Inventory;
	}

	private void OnEnable()
	{
		AddEventHandlers();
	}

	private void OnDisable()
	{
		RemoveEventHandlers();
	}

	private void Start()
	{
		// View buttons are wired once here and stay wired across disable and enable, unlike the
		// model handlers.
		AddPermanentEventHandlers();
		UpdateView();
		if (isFirstStart)
		{
			TryShowInboxPopup();
		}
		isFirstStart = false;
	}

	public void UpdateView()
	{
		UpdateInboxMessagesCounter(inbox.NewMessagesCount);
		UpdateBattleReportsCounter(battlesHistory.NewAttacksCount);
		view.UpdateBossTimer(player.Bosses.BossTimer);
		UpdateNewShopItemsMarker(IsNeedActivateNewShopItemsMarker(), GetMyChestsCount());
		UpdateSkillsTempStorageInfo();
		UpdateRecruitButton();
		UpdateAttackButton();
		// This step can open the VIP offer popup, so every Player.Updated may show it while
		// IsNeedOfferVip holds.
		TryOfferVip();
		UpdateAdvertisementButton();
		UpdateArsenalButton();
		UpdateArsenalNewSkillsCounter();
	}

	public void NavigateToHeadquartersOverview()
	{
		// Ignored while the camera is moving, as are recruit and attack clicks.
		if (!CameraManager.IsCameraInTransition)
		{
			ScreensController.HideCurrentScreen();
			Singleton<TopPanelPresenter>.Instance.Hide(false);
			CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.HeadquartersOverview);
		}
	}

	private void TryOfferVip()
	{
		if (game.IsNeedOfferVip)
		{
			game.UpdateLastOfferDate();
			PopupManager.ShowVipJoinPopup(true, null);
		}
	}

	private void AddPermanentEventHandlers()
	{
		view.RecruitButtonClick += View_RecruitButtonClick;
		view.HomeButtonClick += View_HomeButtonClick;
		view.AttackButtonClick += View_AttackButtonClick;
		view.TrooperListButtonClick += View_TrooperListButtonClick;
	}

	private void AddEventHandlers()
	{
		player.Updated += Player_Updated;
		inbox.MessagesCountChanged += Inbox_MessagesCountChanged;
		battlesHistory.NewAttacksCountUpdated += BattlesHistory_NewAttacksCountUpdated;
		SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
		SocialConnections.DisconnectSucceeded += SocialConnections_DisconnectSucceeded;
		Army.SkillTemporaryStorage.ItemExpired += SkillTemporaryStorage_ItemExpired;
		Army.SkillTemporaryStorage.SkillCollected += SkillTemporaryStorage_SkillCollected;
		Army.SkillTemporaryStorage.StorageUpdated += SkillTemporaryStorage_StorageUpdated;
		Army.Arsenal.Updated += Arsenal_Updated;
		Army.Arsenal.NewSkillsCountChanged += Arsenal_NewSkillsCountChanged;
		shop.NewArrivalsUpdated += Shop_NewArrivalsUpdated;
		inventory.Changed += Inventory_Changed;
		player.RecruitmentField.NewRookiesArrived += RecruitmentField_OnNewRookiesArrived;
	}

	private void RemoveEventHandlers()
	{
		player.Updated -= Player_Updated;
		inbox.MessagesCountChanged -= Inbox_MessagesCountChanged;
		battlesHistory.NewAttacksCountUpdated -= BattlesHistory_NewAttacksCountUpdated;
		SocialConnections.ConnectSucceeded -= SocialConnections_ConnectSucceeded;
		SocialConnections.DisconnectSucceeded -= SocialConnections_DisconnectSucceeded;
		Army.SkillTemporaryStorage.ItemExpired -= SkillTemporaryStorage_ItemExpired;
		Army.SkillTemporaryStorage.SkillCollected -= SkillTemporaryStorage_SkillCollected;
		Army.SkillTemporaryStorage.StorageUpdated -= SkillTemporaryStorage_StorageUpdated;
		Army.Arsenal.Updated -= Arsenal_Updated;
		Army.Arsenal.NewSkillsCountChanged -= Arsenal_NewSkillsCountChanged;
		shop.NewArrivalsUpdated -= Shop_NewArrivalsUpdated;
		inventory.Changed -= Inventory_Changed;
		player.RecruitmentField.NewRookiesArrived -= RecruitmentField_OnNewRookiesArrived;
	}

	private void UpdateAdvertisementButton()
	{
		TimeSpan timeSinceRegistration = ServerTime.UtcNow - player.RegistrationDate;
		// Visible only after a full day since registration and before any purchase. Registered 30
		// hours ago with no purchases shows it; 20 hours ago, or with a purchase, hides it.
		bool isVisible = timeSinceRegistration > TimeSpan.FromDays(1.0) && !player.HasPurchases;
		view.UpdateAdvertisementButton(isVisible);
	}

	private void UpdateArsenalButton()
	{
		view.UpdateArsenalButton(!player.Army.Arsenal.IsLocked);
	}

	private void UpdateBattleReportsCounter(int count)
	{
		view.UpdateBattleReportsCounter(count);
	}

	private void UpdateInboxMessagesCounter(int count)
	{
		view.UpdateInboxMessagesCounter(count);
	}

	private void TryShowInboxPopup()
	{
		// The popup opens only with new messages, the room screen current and the shop popup
		// closed; for example, 2 new messages while the shop is open opens nothing.
		bool isRoomScreenShown = ScreensController.CurrentScreen is RoomScreen;
		bool isShopShown = PopupManager.IsPopupActive<PopupShop>();
		bool hasNewMessages = inbox.NewMessagesCount > 0;
		if (hasNewMessages && isRoomScreenShown && !isShopShown)
		{
			PopupManager.ShowInbox();
		}
	}

	private void UpdateNewShopItemsMarker(bool markerShown, int counterValue)
	{
		view.UpdateNewShopItemsMarker(markerShown, counterValue);
	}

	private void ShowOpponentSelectionScreen()
	{
		MenuScreensController.MilitaryBase.ShowOpponentSelection(true);
	}

	private void NavigateToBattleTable()
	{
		ScreensController.HideCurrentScreen();
		// Subscribes before NavigateTo so the anchoring that ends this move is caught.
		CameraManager.CameraAnchored += CameraManager_CameraAnchored;
		onNavigationFinished = ShowOpponentSelectionScreen;
		CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.Map);
	}

	private void NavigatToRecruitmentField()
	{
		ScreensController.HideCurrentScreen();
		CameraManager.CameraAnchored += CameraManager_CameraAnchored;
		// Follows the same pattern as NavigateToBattleTable, but the anchor object is fetched
		// first and then passed to NavigateTo.
		onNavigationFinished = MenuScreensController.MilitaryBase.ShowRecruitField;
		CameraAnchor anchor = CameraManager.GetAnchor(MilitaryBaseCameraAnchorId.RecruitmentField);
		CameraManager.NavigateTo(anchor);
	}

	private void UpdateSkillsTempStorageInfo()
	{
		SkillTemporaryStorage skillTemporaryStorage = Army.SkillTemporaryStorage;
		view.UpdateSkillsTempStorageInfo(skillTemporaryStorage.SkillsCount, skillTemporaryStorage.GetFirstExpiringItem());
	}

	private void UpdateArsenalNewSkillsCounter()
	{
		view.UpdateArsenalNewSkillsCounter(player.Army.Arsenal.NewSkills.Count);
	}

	private void UpdateRecruitButton()
	{
		view.UpdateRecruitButton(LazyPersistentSingleton<RecruitmentFieldNewArrivalsStorage>.Instance.HasNewArrivals());
	}

	private void UpdateAttackButton()
	{
		view.UpdateAttackButton(LazyPersistentSingleton<NewMissionsStorage>.Instance.IsNewMissionsAvailable());
	}

	private bool IsNeedActivateNewShopItemsMarker()
	{
		return shop.NewArrivalsCount > 0;
	}

	private int GetMyChestsCount()
	{
		return inventory.GetItemsCount(InventoryCategory.Chest);
	}

	private void Inbox_MessagesCountChanged()
	{
		UpdateInboxMessagesCounter(inbox.NewMessagesCount);
		TryShowInboxPopup();
	}

	private void Player_Updated()
	{
		UpdateView();
	}

	private void BattlesHistory_NewAttacksCountUpdated()
	{
		// New attacks also refresh the boss timer, which otherwise changes only on a full
		// UpdateView.
		view.UpdateBossTimer(player.Bosses.BossTimer);
		UpdateBattleReportsCounter(battlesHistory.NewAttacksCount);
	}

	private void Shop_NewArrivalsUpdated()
	{
		UpdateNewShopItemsMarker(IsNeedActivateNewShopItemsMarker(), GetMyChestsCount());
	}

	/// <summary>
	/// Inventory changes refresh the shop marker because its counter is the number of chests held.
	/// </summary>
	private void Inventory_Changed()
	{
		UpdateNewShopItemsMarker(IsNeedActivateNewShopItemsMarker(), GetMyChestsCount());
	}

	private void CameraManager_CameraAnchored(CameraAnchor anchor)
	{
		// Unsubscribes first so later camera moves made elsewhere do not rerun this; the null
		// check covers an anchoring with no pending action.
		CameraManager.CameraAnchored -= CameraManager_CameraAnchored;
		if (onNavigationFinished != null)
		{
			onNavigationFinished();
			// Cleared after the call so the action runs once per navigation.
			onNavigationFinished = null;
		}
	}

	private void SocialConnections_ConnectSucceeded()
	{
		// Connecting or disconnecting a social account refreshes only the inbox counter.
		UpdateInboxMessagesCounter(inbox.NewMessagesCount);
	}

	private void SocialConnections_DisconnectSucceeded(EventArgs e)
	{
		UpdateInboxMessagesCounter(inbox.NewMessagesCount);
	}

	/// <summary>
	/// Any change to the temporary skill storage, including expiry, recomputes the count and the
	/// first expiring item.
	/// </summary>
	private void SkillTemporaryStorage_ItemExpired(TemporaryItem<Skill> e)
	{
		UpdateSkillsTempStorageInfo();
	}

	private void SkillTemporaryStorage_SkillCollected()
	{
		UpdateSkillsTempStorageInfo();
	}

	private void SkillTemporaryStorage_StorageUpdated()
	{
		UpdateSkillsTempStorageInfo();
	}

	private void Arsenal_Updated()
	{
		UpdateArsenalButton();
	}

	private void Arsenal_NewSkillsCountChanged()
	{
		UpdateArsenalNewSkillsCounter();
	}

	private void RecruitmentField_OnNewRookiesArrived()
	{
		UpdateRecruitButton();
	}

	private void View_TrooperListButtonClick()
	{
		// Opens the troopers list directly, without a camera move or a transition check.
		ScreensController.ShowScreen<TroopersListScreen>();
	}

	private void View_RecruitButtonClick()
	{
		if (!CameraManager.IsCameraInTransition)
		{
			NavigatToRecruitmentField();
		}
	}

	private void View_AttackButtonClick()
	{
		if (!CameraManager.IsCameraInTransition)
		{
			NavigateToBattleTable();
		}
	}

	private void View_HomeButtonClick()
	{
		NavigateToHeadquartersOverview();
	}
}
