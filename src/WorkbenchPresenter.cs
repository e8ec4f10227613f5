/*
 * Coordinates the workbench screen. Setup subscribes to workbench, inventory and controller events
 * and resets the preview; CleanUp removes them, deactivates the controller and hides the view.
 * Selecting an item shows the progress HUD, asks the workbench to open the chest and the
 * controller to show it. ChestOpened then disables input and plays the opening with the rewards;
 * ChestOpenFailed resets the preview. Input comes back when the contents have been viewed or the
 * inventory changes. Going back moves the camera to the command center and shows the room screen
 * once it is anchored.
 */
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class WorkbenchPresenter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Object responsible for visualization of player workbench's contents.")]
    private WorkbenchView view;

    private static MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private Workbench Workbench
    {
        get { return GameContext.Game.Player.Workbench; }
    }

    private WorkbenchController WorkbenchController
    {
        get { return Singleton<WorkbenchController>.Instance; }
    }

    private Inventory Inventory
    {
        get { return GameContext.Game.Player.Inventory; }
    }

    private void Awake()
    {
        view.HomeButtonClick += View_HomeButtonClick;
        view.ItemSelected += View_ItemSelected;
        view.GetMoreButtonClick += View_GetMoreButtonClick;
    }

    public void Setup()
    {
        // Must be paired with CleanUp; a second Setup without it would subscribe every handler
        // twice.
        AddEventHandlers();
        ResetWorkbenchPreview();
    }

    public void CleanUp()
    {
        RemoveEventHandlers();
        WorkbenchController.Deactivate();
        view.Hide();
    }

    public void ProcessBack()
    {
        // Ignored while the camera is moving, so a press during a transition does not start
        // another navigation.
        if (!CameraManager.IsCameraInTransition)
        {
            NavigateToComandCenter();
        }
    }

    private void AddEventHandlers()
    {
        Workbench.ChestOpened += Workbench_ChestOpened;
        Workbench.ChestOpenFailed += Workbench_ChestOpenFailed;
        Inventory.Changed += Inventory_Changed;
        WorkbenchController.ChestContentsViewed += WorkbenchController_ChestContentsViewed;
    }

    private void RemoveEventHandlers()
    {
        Workbench.ChestOpened -= Workbench_ChestOpened;
        Workbench.ChestOpenFailed -= Workbench_ChestOpenFailed;
        Inventory.Changed -= Inventory_Changed;
        WorkbenchController.ChestContentsViewed -= WorkbenchController_ChestContentsViewed;
    }

    private void ShowItems()
    {
        var workbenchItems = Workbench.GetWorkbenchItems();
        view.ShowItems(workbenchItems.ToArray());
    }

    private void NavigateToComandCenter()
    {
        // One-shot subscription: CameraManager_CameraAnchored removes itself on the first
        // anchoring.
        CameraManager.CameraAnchored += CameraManager_CameraAnchored;
        Singleton<MenuScreensController>.Instance.HideCurrentScreen();
        CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    private void ShowChest(WorkbenchItem workbenchItem)
    {
        // The open request goes to the workbench first, then the controller shows the chest. The
        // outcome arrives later through ChestOpened or ChestOpenFailed.
        Workbench.OpenChest(workbenchItem.Chest);
        WorkbenchController.ShowChest(workbenchItem.Chest);
    }

    private void EnableUIInput()
    {
        Singleton<TopPanelPresenter>.Instance.SetEnableInput(true);
        view.EnableInput();
    }

    private void DisableUIInput()
    {
        Singleton<TopPanelPresenter>.Instance.SetEnableInput(false);
        view.DisableInput();
    }

    private void OpenChest(ChestOpenedEventArgs contents)
    {
        // Input stays disabled during the opening until ChestContentsViewed or Inventory_Changed
        // turns it back on.
        DisableUIInput();
        WorkbenchController.OpenChest(contents.Rewards);
        ShowItems();
    }

    private void ResetWorkbenchPreview()
    {
        WorkbenchController.Activate();
        EnableUIInput();
        ShowItems();
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        CameraManager.CameraAnchored -= CameraManager_CameraAnchored;
        MenuScreensController.MilitaryBase.ShowRoomScreen();
    }

    private void View_HomeButtonClick()
    {
        ProcessBack();
    }

    private void View_GetMoreButtonClick()
    {
        PopupManager.ShowShop(ShopProductType.Chest);
    }

    private void View_ItemSelected(WorkbenchItem workbenchItem)
    {
        // The HUD gets its default appearing delay plus the controller's chest showing duration;
        // it is hidden when the open succeeds or fails.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show(PersistentGenericSingleton<ProgressHUD>.Instance.DefaultViewAppearingDelay + WorkbenchController.ChestShowingDuration);
        ShowChest(workbenchItem);
    }

    private void Workbench_ChestOpened(ChestOpenedEventArgs contents)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        OpenChest(contents);
    }

    private void Workbench_ChestOpenFailed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        ResetWorkbenchPreview();
    }

    private void WorkbenchController_ChestContentsViewed()
    {
        EnableUIInput();
    }

    private void Inventory_Changed()
    {
        // If the inventory changes while cards are on show, a notice is shown and the controller
        // is reactivated. Either way, input is re-enabled and the items are redrawn.
        if (WorkbenchController.IsShowingCards)
        {
            ShowRewardsAreAppliedNotification();
            WorkbenchController.Activate();
        }
        EnableUIInput();
        ShowItems();
    }

    private void ShowRewardsAreAppliedNotification()
    {
        var title = Loc.GetTranslation("PopupConfirm", "ChestResourcesTitle");
        var desc = Loc.GetTranslation("PopupConfirm", "ChestResourcesText");
        var ok = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");
        PopupManager.ShowActionConfirmationDialog(title, desc, ok, null, ConfirmPopupIcon.Alert, false);
    }
}
