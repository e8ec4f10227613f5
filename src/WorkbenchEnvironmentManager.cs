/*
 * Decides at scene start whether the player sees a plain desk or the workbench, and unlocks the
 * workbench the first time it becomes available. It counts as available when the shop lists chest
 * products or the player already stores chests. The unlocked flag is kept in player prefs. The
 * first unlock runs a timed sequence that clears screens and popups, moves the camera to the
 * workbench, shows it, opens the room screen and then shows an advertisement.
 */
using Dranera.Unity;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class WorkbenchEnvironmentManager : Singleton<WorkbenchEnvironmentManager>
{
	private const float WORKBENCH_SHOW_DELAY = 0.2f;
	private const float WORKBENCH_APPEARING_DELAY = 0.4f;
    private const float CHEST_AD_SHOW_DELAY = 1;

	[SerializeField]
    [Tooltip("Light-weight game object visualizing simple desk, which is visible instead of the workbench if the last is not available for player.")]
	private AnimatedAppearingGameObject deskAppearingGameObject;

	[Tooltip("Light-weight game object visualizing workbench.")]
	[SerializeField]
	private AnimatedAppearingGameObject workbenchAppearingGameObject;

	#region Properties

	private bool IsWorkbenchAvailable
	{
		get
		{
			// Either condition is enough; with no shop chests and no stored chests, Start shows
			// the desk instead.
			bool areChestsInShop = Shop.GetShopProducts(ShopProductType.Chest).Count > 0;
            return areChestsInShop || Workbench.HasChests;
		}
	}

	private bool IsWorkbenchUnlocked
	{
		get
		{
			return AuthorizedPlayerPrefs.GetBool("IsWorkbenchUnlocked");
		}
	}

	private Workbench Workbench
	{
		get
		{
			return GameContext.Game.Player.Workbench;
		}
	}

	private Shop Shop
	{
		get
		{
			return GameContext.Game.Shop;
		}
	}

	#endregion

	#region Private Methods

	private void Start()
	{
		if (IsWorkbenchAvailable)
		{
			if (IsWorkbenchUnlocked)
			{
				workbenchAppearingGameObject.Show(false);
                // Already unlocked: the workbench is shown at once and the second-chest
                // advertisement follows a one-second wait.
                ShowSecondChestAdvertisement();
			}
			else
			{
				UnlockWorkbenchAnimated();
			}
		}
		else
		{
			deskAppearingGameObject.Show(false);
		}
	}

    private void ShowSecondChestAdvertisement()
    {
        var actions = new ExecutingAction[]
        {
            new WaitForSecondsAction(this, CHEST_AD_SHOW_DELAY),
            new FunctionalityAction(LazyPersistentSingleton<ChestAdvertisement>.Instance.ShowSecondChestAdvertisement),
        };

        LinearMultyAction.ExecuteSequence(actions);
    }

	private void UnlockWorkbenchAnimated()
	{
		// Written before the sequence starts, so any later Start takes the already-unlocked branch
		// even if this sequence is cut short.
		AuthorizedPlayerPrefs.SetBool("IsWorkbenchUnlocked", true);
		FocusOnWorkbench();
	}

	private void FocusOnWorkbench()
	{
		// Steps run in order: wait 0.2 s, hide the current screen unless it is the room screen,
		// close popups, move the camera, wait 0.4 s, show the workbench, open the room screen,
		// wait 1 s, show the starter pack ad, for at least 1.6 s of waiting in all.
		var actions = new ExecutingAction[]
		{
            new WaitForSecondsAction(this, WORKBENCH_SHOW_DELAY),
			new FunctionalityAction(() =>
			{
				if (!(Singleton<MenuScreensController>.Instance.CurrentScreen is RoomScreen))
				{
					Singleton<MenuScreensController>.Instance.HideCurrentScreen();
				}
			}),
			new FunctionalityAction(PopupManager.HideActivePopups),
			new FunctionalityAction(NavigateCameraToWorkbench),
			new WaitForSecondsAction(this, WORKBENCH_APPEARING_DELAY),
			new FunctionalityAction(() => workbenchAppearingGameObject.Show(true)),
			new FunctionalityAction(() => Singleton<MenuScreensController>.Instance.ShowScreen<RoomScreen>()),
            new WaitForSecondsAction(this, CHEST_AD_SHOW_DELAY),
            new FunctionalityAction(LazyPersistentSingleton<ChestAdvertisement>.Instance.ShowStarterPackAdvertisement)
		};

		LinearMultyAction.ExecuteSequence(actions);
	}

	private void NavigateCameraToWorkbench()
	{
		CameraAnchor anchor = MilitaryBaseCameraManager.Instance.GetAnchor(MilitaryBaseCameraAnchorId.CommandCenter);
		PivotInfo pivot = new PivotInfo(workbenchAppearingGameObject.transform, false);
		NavigateCameraToPivot(anchor, pivot);
	}

	private void NavigateCameraToPivot(CameraAnchor anchor, PivotInfo pivot)
	{
		// The requested pivot is swapped for the nearest one the anchor allows before the camera
		// moves.
		pivot = anchor.GetNearestAvailableInitialPivot(pivot);
		anchor.SetupInitialPivot(pivot);
		MilitaryBaseCameraManager.Instance.NavigateTo(anchor);
	}

	#endregion
}
