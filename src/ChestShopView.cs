/*
 * Runs the shop view for chest products. Each chest product view that can collect FX gets a
 * wrapper around one shared FX system, aimed at a target position, and it gets a fresh wrapper
 * each time the view is shown or refreshed. Both product-list notifications refresh the view only
 * after a half-second coroutine delay. A "my chests" button shows a counter and is hidden in
 * battle locations. Clicking it closes popups and takes the military base camera and screen to the
 * workbench.
 */
using System.Collections;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.GameLocation;
using UnityEngine;

public sealed class ChestShopView : ShopView
{
    private const float UPDATE_VIEW_DELAY = 0.5f;

    [Tooltip("Reference to my chests button.")]
    [SerializeField]
    private UIButtonWithCounter myChestsButton;

    [Tooltip("Reference to chest collect FX system.")]
    [SerializeField]
    private ChestCollectFXSystem chestCollectFXSystem;

    [SerializeField]
    [Tooltip("Reference to target of chest collect FX system.")]
    private Transform chestCollectFXTarget;

    private bool isMyChestsButtonVisible;

    private void Start()
    {
        // Visibility is fixed once here. SetActiveMyChestsButton can only hide the button further,
        // so it can never show it inside a battle location.
        isMyChestsButtonVisible = !(GameContext.Game.CurrentLocation is BattleLocation);
        myChestsButton.gameObject.SetActive(isMyChestsButtonVisible);
        myChestsButton.Click += MyChestsButton_Click;
    }

    public void SetChestsIndicatorValue(int newChestsCount)
    {
        myChestsButton.UpdateCounter(newChestsCount);
    }

    public void SetActiveMyChestsButton(bool active)
    {
        myChestsButton.gameObject.SetActive(isMyChestsButtonVisible && active);
    }

    protected override void OnShow()
    {
        foreach(var product in ProductViews.OfType<IChestFXCollectable>())
        {
            SetupChestProductCollectFX(product);
        }

        base.OnShow();
    }

    protected override void OnViewUpdated()
    {
        foreach(var product in ProductViews.OfType<IChestFXCollectable>())
        {
            SetupChestProductCollectFX(product);
        }

        base.OnViewUpdated();
    }

    protected override void OnProductsListUpdated()
    {
        // Each notification starts its own coroutine, so two quick notifications lead to two
        // UpdateView calls half a second after each.
        StartCoroutine(UpdateViewWithDelay());
    }

    protected override void Shop_ProductsListUpdated()
    {
        StartCoroutine(UpdateViewWithDelay());
    }

    private void SetupChestProductCollectFX(IChestFXCollectable chestProductView)
    {
        // The target's position is read when this runs, so each show or refresh picks up where the
        // target currently is.
        var chestCollectFXSystemWrapper = new ShopChestCollectFXSystem(chestCollectFXSystem, chestCollectFXTarget.position);
        chestProductView.SetupCollectFXSystem(chestCollectFXSystemWrapper);
    }

    private IEnumerator UpdateViewWithDelay()
    {
        yield return new WaitForSeconds(UPDATE_VIEW_DELAY);
        UpdateView();
    }

    private void MyChestsButton_Click()
    {
        // Active popups are hidden before the camera moves and the workbench screen opens.
        PopupManager.HideActivePopups();
        Singleton<MilitaryBaseCameraManager>.Instance.NavigateTo(MilitaryBaseCameraAnchorId.Workbench);
        MenuScreensController.MilitaryBase.ShowWorkbench();
    }
}
