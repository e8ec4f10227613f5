/*
 * Connects the recruit screen view to the player's recruitment field and handles the flow from
 * choosing a rookie to seeing the new soldier. A slot selection stores the rookie's data in
 * selectedSoldierData and pushes it to the view. A recruit click checks army capacity and then
 * money, and opens either a price confirmation or a cannot-cover dialog. Either path ends in
 * RecruitTrooper, which shows the progress HUD and sends the request. When creation succeeds, the
 * screen is hidden and, one frame later, the camera goes to the new soldier or to the command
 * center. A slot must be selected before the recruit button is used, because every later step
 * reads selectedSoldierData.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SoldierRecruitmentPresenter : MonoBehaviour
{
    /// <summary>
    /// Receives the rookie data to display and raises the recruit click handled in
    /// View_RecruitButtonClick.
    /// </summary>
    [SerializeField]
    private SoldierRecruitmentView view;

    private PlayerResources resources;
    private SoldierRecruitmentData selectedSoldierData;
    private RecruitmentField recruitmentField;
    private Army army;
    /// <summary>
    /// Room whose Capacity caps the number of soldiers in View_RecruitButtonClick.
    /// </summary>
    private Room warehouse;

    /// <summary>
    /// Set just before a camera navigation and read by CameraManager_CameraAnchored to choose which
    /// screen opens when the camera arrives.
    /// </summary>
    private System.Type screenToShowAfterNavigation;

    private SoldierRecruitmentController SoldierRecruitmentController
    {
        get
        {
            return Singleton<SoldierRecruitmentController>.Instance;
        }
    }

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

    private SoldierSlotsNavigationController SlotsNavigationController
    {
        get
        {
            return Singleton<SoldierSlotsNavigationController>.Instance;
        }
    }

    private void Awake()
    {
        // Player model objects are cached in Awake so they are already set when Start and the
        // event handlers run.
        this.resources = GameContext.Game.Player.Resources;
        this.recruitmentField = GameContext.Game.Player.RecruitmentField;
        this.army = GameContext.Game.Player.Army;
        this.warehouse = GameContext.Game.Player.MilitaryBase.GetRoom(RoomName.TrainingGround);
    }

    private void Start()
    {
        // These two subscriptions last for the object's lifetime and are not removed by HideView,
        // unlike those in AddEventHandlers.
        this.view.RecruitButtonClick += this.View_RecruitButtonClick;
        this.SoldierRecruitmentController.SlotSelected += this.SoldierRecruitmentController_SlotSelected;
    }

    /// <summary>
    /// ShowView and HideView must alternate, because each ShowView call adds the model handlers
    /// once more.
    /// </summary>
    public void ShowView()
    {
        this.AddEventHandlers();
    }

    public void HideView()
    {
        this.RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        this.recruitmentField.SoldierCreationSucceeded += this.RecruitmentField_SoldierCreationSucceeded;
        this.recruitmentField.NewRookiesArrived += this.RecruitmentField_NewRookiesArrived;
        this.resources.MoneyUpdated += this.Resources_MoneyUpdated;
    }

    private void RemoveEventHandlers()
    {
        this.recruitmentField.SoldierCreationSucceeded -= this.RecruitmentField_SoldierCreationSucceeded;
        this.recruitmentField.NewRookiesArrived -= this.RecruitmentField_NewRookiesArrived;
        this.resources.MoneyUpdated -= this.Resources_MoneyUpdated;
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        var product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);

        // After the missing resource is acquired, the binding recruits whichever rookie is
        // selected at the moment the callback runs.
        var binding = new ProductAcquiringBinding(product, () => this.RecruitTrooper(this.selectedSoldierData.Rookie.Id));
        binding.Execute();
    }

    private void ShowCreateSoldierConfirmationPopup()
    {
        string title = Loc.GetTranslation("PopupConfirm", "BuyRecruitTitle");
        string messageFormat = Loc.GetTranslation("PopupConfirm", "BuyRecruitMessage");
        string message = string.Format(messageFormat, this.selectedSoldierData.Rookie.FullName);
        Price price = Price.FromMoney(this.selectedSoldierData.RecruitPrice);
        // The chosen button reaches OnCreateSoldierPopupClosed, which recruits only on Ok.
        PopupManager.ShowPriceConfirmationDialog(title, message, price, this.OnCreateSoldierPopupClosed, ConfirmPopupIcon.Alert, false);
    }

    private void OnCreateSoldierPopupClosed(DialogResult result)
    {
        if (result == DialogResult.Ok)
        {
            this.RecruitTrooper(this.selectedSoldierData.Rookie.Id);
        }
    }

    private void NavigateToCommandCenter()
    {
        this.ScreensController.HideCurrentScreen();

        // Subscribed before NavigateTo so the anchor event of this navigation reaches the handler,
        // which removes itself after one call.
        this.MilitaryBaseCameraManager.CameraAnchored += this.CameraManager_CameraAnchored;
        this.screenToShowAfterNavigation = typeof(RoomScreen);

        this.MilitaryBaseCameraManager.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);

        this.SoldierRecruitmentController.DeselectAll();
    }

    private void NavigateToSoldier(Soldier soldier)
    {
        Singleton<PlayerSoldierSlotsController>.Instance.UpdateSlots();

        this.SlotsNavigationController.FocusOnSoldier(soldier, false, false);

        this.SoldierRecruitmentController.DeselectAll();
    }

    private void RecruitTrooper(int soldierId)
    {
        // The HUD shown here is hidden in RecruitmentField_SoldierCreationSucceeded.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.recruitmentField.RecruitTrooper(soldierId);
    }

    private System.Collections.IEnumerator WaitAndNavigate(Soldier soldier)
    {
        // Waits one frame after the screen is hidden before it reads the army or moves the camera.
        yield return null;

        // With more than one soldier the camera focuses on the new one; if the new soldier is the
        // only one (Length 1), the camera goes to the command center and opens RoomScreen.
        if (this.army.Soldiers.Length > 1)
        {
            this.NavigateToSoldier(soldier);
        }
        else
        {
            this.NavigateToCommandCenter();
        }
    }

    private void SoldierRecruitmentController_SlotSelected(SoldierRecruitmentData soldierRecruitmentData)
    {
        this.selectedSoldierData = soldierRecruitmentData;
        this.view.SetSoldierCreationData(soldierRecruitmentData);
    }

    private void View_RecruitButtonClick()
    {
        Money recruitCost = this.selectedSoldierData.RecruitPrice;
        // Recruiting is blocked when the army already fills the room; for example, with capacity
        // 10 and 10 soldiers Hint4 is shown, and once there are 18 or more soldiers Hint5 is shown
        // instead.
        if (this.army.Soldiers.Length >= this.warehouse.Capacity)
        {
            var hintKey = this.army.Soldiers.Length >= 18 ? "Hint5" : "Hint4";
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", hintKey), Color.white);
            return;
        }

        var balance = this.resources.Money;
        // The confirmation popup appears only when the balance covers the price; otherwise a
        // dialog offers to buy the resource, and ResourceBuyAcceptedHandler recruits afterwards.
        if (balance.IsEnough(recruitCost))
        {
            this.ShowCreateSoldierConfirmationPopup();
        }
        else
        {
            var price = Price.FromMoney(recruitCost);
            PopupManager.ShowCannotCoverPriceDialog(price, this.ResourceBuyAcceptedHandler);
        }
    }

    private void RecruitmentField_SoldierCreationSucceeded(Soldier soldier)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // The recruit screen is closed at once and navigation is left to the coroutine.
        this.ScreensController.HideCurrentScreen();

        this.StartCoroutine(this.WaitAndNavigate(soldier));
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        // One-shot handler: it unsubscribes first, so later camera arrivals do not reopen the
        // screen.
        this.MilitaryBaseCameraManager.CameraAnchored -= this.CameraManager_CameraAnchored;
        this.ScreensController.ShowScreen(this.screenToShowAfterNavigation);
    }

    private void RecruitmentField_NewRookiesArrived()
    {
        PopupManager.HideActivePopups();
        // Closes any open popups and returns to the recruit field when new rookies arrive.
        MenuScreensController.MilitaryBase.ShowRecruitField();
    }

    private void Resources_MoneyUpdated(MoneyEventArgs e)
    {
        // Redraws the view from the stored rookie data, so the price button reflects the new
        // balance.
        this.view.SetSoldierCreationData(this.selectedSoldierData);
    }
}
