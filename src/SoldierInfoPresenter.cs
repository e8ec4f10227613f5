/*
 * Shows one soldier's identity window and the train button. SetSoldier detaches from any previous
 * soldier, listens to the new soldier's Updated event and redraws, so the window and button follow
 * later changes. Deleting any soldier sends the camera back to its current anchor and reopens that
 * anchor's default screen. The train button opens the training popup unless the soldier is at
 * maximum level.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SoldierInfoPresenter : MonoBehaviour
{
	[SerializeField]
	private SoldierIdentityInfoView soldierWindow;

	[SerializeField]
	private UIEventButton trainButton;

	[SerializeField]
	private UILabel trainLabel;

	private Gym gym;

	private Army army;

	private Soldier soldier;

	private MenuScreensController ScreensController
	{
		get
		{
			return Singleton<MenuScreensController>.Instance;
		}
	}

	private MilitaryBaseCameraManager MilitaryBaseCameraManager
	{
		get
		{
			return Singleton<MilitaryBaseCameraManager>.Instance;
		}
	}

	private bool IsTrainingAvailable
	{
		get
		{
			// Training is offered only in the InSquad or NotBusy state; for example, a healing
			// soldier hides both the train button and its label.
			return soldier.State == SoldierState.InSquad || soldier.State == SoldierState.NotBusy;
		}
	}

	private void Awake()
	{
		army = GameContext.Game.Player.Army;
		gym = (Gym)GameContext.Game.Player.MilitaryBase.GetRoom(RoomName.Gym);
	}

	private void Start()
	{
		trainButton.Click += TrainButton_Click;
		army.SoldierDeleted += Army_SoldierDeletedSucceeded;
	}

	private void OnDestroy()
	{
		trainButton.Click -= TrainButton_Click;
		army.SoldierDeleted -= Army_SoldierDeletedSucceeded;
	}

	public void SetSoldier(Soldier soldier)
	{
		AssertUtils.NotNull(soldier, "soldier");
		// Drops the handler on the old soldier before replacing it, so updates from that soldier
		// no longer redraw this window.
		ResetSoldier();
		this.soldier = soldier;
		AddSoldierEventHandlers();
		UpdateSoldierWindow();
		UpdateButtons();
	}

	public void ResetSoldier()
	{
		if (soldier != null)
		{
			RemoveSoldierEventHandlers();
			soldier = null;
		}
	}

	private void AddSoldierEventHandlers()
	{
		soldier.Updated += Soldier_Updated;
	}

	private void RemoveSoldierEventHandlers()
	{
		soldier.Updated -= Soldier_Updated;
	}

	private void UpdateSoldierWindow()
	{
		soldierWindow.Show(soldier);
	}

	private void UpdateButtons()
	{
		trainButton.gameObject.SetActive(IsTrainingAvailable);
		trainLabel.gameObject.SetActive(IsTrainingAvailable);
	}

	private void Soldier_Updated(Soldier soldier)
	{
		UpdateButtons();
		UpdateSoldierWindow();
	}

	private void Army_SoldierDeletedSucceeded()
	{
		CameraAnchor currentAnchor = MilitaryBaseCameraManager.CurrentAnchor;
		MenuScreen defaultScreen = currentAnchor.DefaultScreen;
		MilitaryBaseCameraManager.NavigateTo(currentAnchor);
		// This is a Unity object test: the screen is opened only when the anchor has a default
		// screen.
		if (defaultScreen)
		{
			ScreensController.ShowScreen(defaultScreen.GetType());
		}
	}

	private void TrainButton_Click()
	{
		if (soldier.Training.IsMaxLevel)
		{
			Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint27"), Color.white);
		}
		else
		{
			PopupManager.ShowTrainingPopup(soldier);
		}
	}
}
