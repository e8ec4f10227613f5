/*
 * Lists the shop products of one product type in a horizontal scroll list. UpdateView syncs the
 * view list with the shop: it returns views of dropped products to a shared pool and takes new
 * views from it. It then refreshes and sorts the views and lays them out by grid cell. Show and
 * Hide toggle visibility and the finger-down hook that halts inertial scrolling. OnEnable and
 * OnDisable subscribe to and unsubscribe from player money and shop events. Those events refresh
 * the list, show a progress HUD during purchases, and report restore results in popups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public class ShopView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Type of products which should be displayed by this view.")]
    private ShopProductType shopProductType = ShopProductType.Resource;

    [Tooltip("Reference to the grid, which controls alignment of shop product views in the scroll view.")]
    [SerializeField]
    private UIGrid listGrid;

    [SerializeField]
    [Tooltip("Component responsible for animated show/hide of the view.")]
    private UITransition animatedTransition;

    [Tooltip("Object managing scrolling through the list of shop product views.")]
    [SerializeField]
    private UIScrollView scrollView;

    [Tooltip("Collider, which covers the zone on the screen, interactions inside which causes list dragging.")]
    [SerializeField]
    private Collider dragAreaCollider;

    private const string SCROLLING_TWEEN_NAME = "ScrollList";
    private const float TIME_TO_SCROLL_THROUGH_WHOLE_LIST = 3f;

    private Player player;
    private bool isAnchorsRemoved;
    /// <summary>
    /// isVisible is set by Show and Hide; it decides whether OnEnable rehooks finger input and
    /// whether UpdateView resets the scroll.
    /// </summary>
    private bool isVisible;

    private List<ShopProductView> shopProductViews = new List<ShopProductView>(10);

    public ShopProductType ShopProductType
    {
        get { return shopProductType; }
    }

    protected IEnumerable<ShopProductView> ProductViews
    {
        get { return shopProductViews; }
    }

    protected Shop Shop
    {
        get { return GameContext.Game.Shop; }
    }

    private bool IsListFitsScreen
    {
        get { return scrollView.IsFitScreen(); }
    }

    private ShopProductViewsPool Pool
    {
        get { return Singleton<ShopProductViewsPool>.Instance; }
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so player is set before AddEventHandlers uses it.
        player = GameContext.Game.Player;
    }

    protected virtual void OnEnable()
    {
        AddEventHandlers();
        if (isVisible)
        {
            // Removing the handler before adding it keeps it from being subscribed twice when the
            // view is re-enabled while visible.
            FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
            FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        }
    }

    protected virtual void OnDisable()
    {
        RemoveEventHandlers();
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
    }

    public void UpdateView()
    {
        var shopProducts = this.Shop.GetShopProducts(shopProductType);
        // This must be measured before the views change, since afterwards the counts match; only a
        // change in count, not in which products are listed, resets the scroll.
        bool updateScroll = shopProducts.Count != shopProductViews.Count;
        RemoveExtraViews(shopProducts);
        AddNewViews(shopProducts);
        UpdateProductViews();
        // Sorting comes after adding and removing so new views get their positions too.
        SortScrollList();
        if (updateScroll && isVisible)
        {
            UpdateScrollView();
        }
        OnViewUpdated();
    }

    public void Show()
    {
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        isVisible = true;
        animatedTransition.Show(false);
        UpdateProductViews();
        listGrid.Reposition();
        // Anchors are removed only the first time; later Show calls skip it via isAnchorsRemoved.
        RemoveAnchors();
        OnShow();
    }

    public void Hide()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        isVisible = false;
        animatedTransition.Hide(true);
        OnHide();
    }

    public void ScrollTo(ShopProduct product)
    {
        var view = GetProductView(product);
        ScrollTo(view);
    }

    public void ScrollToLeftOf(IEnumerable<ShopProduct> shopProducts)
    {
        // Min picks the first view in CompareTo order, which SortScrollList places leftmost at x =
        // 0.
        var views = ProductViews.Where(view => shopProducts.Contains(view.Product));
        if (views.Any())
        {
            ScrollTo(views.Min());
        }
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHide()
    {
    }

    protected virtual void OnViewUpdated()
    {
    }

    protected virtual void OnProductsListUpdated()
    {
        UpdateView();
    }

    #region Shop Views Methods

    /// <summary>
    /// Matches by product Id and returns null if none matches; ScrollTo then falls back to the
    /// first item.
    /// </summary>
    protected ShopProductView GetProductView(ShopProduct product)
    {
        for (int i = 0; i < shopProductViews.Count; i++)
        {
            var view = shopProductViews[i];
            if (product.Id == view.Product.Id)
            {
                return view;
            }
        }
        return null;
    }

    #endregion

    protected void ScrollTo(ShopProductView view)
    {
        StartCoroutine(WaitAndScrollTo(view));
    }

    protected void StopScrolling()
    {
        scrollView.StopScrolling();
    }

    protected void SortScrollList()
    {
        // After sorting, view i is placed at x = cellWidth * i (a cellWidth of 200 puts the third
        // view at 400), keeping its own z, before the grid repositions horizontally.
        shopProductViews.Sort((v1, v2) => { return v1.CompareTo(v2); });

        for (int i = 0; i < shopProductViews.Count; i++)
        {
            Transform viewTransform = shopProductViews[i].transform;
            viewTransform.localPosition = new Vector3(listGrid.cellWidth * i, 0f, viewTransform.localPosition.z);
        }

        listGrid.sorting = UIGrid.Sorting.Horizontal;
        listGrid.Reposition();
    }

    protected void SetListCentered()
    {
        UICenterOnChild uiCenterComponent = scrollView.GetComponent<UICenterOnChild>();
        // A list that fits on screen is centered with drag amount 0.5 and held by UICenterOnChild.
        // Without that component, the scroll view is disabled so the list stays where it is.
        if (IsListFitsScreen)
        {
            scrollView.UpdatePosition();
            scrollView.SetDragAmount(0.5f, 0f, false);
            if(uiCenterComponent != null)
            {
                uiCenterComponent.enabled = true;
            }
            else
            {
                scrollView.enabled = false;
                Logger.LogWarning("Scroll view doesn't have UICenterOnChild component. Can't restrict view on center. Btw using fixed view position", "UI");
            }
                
        }
        else if (uiCenterComponent != null)
        {
            // A list wider than the screen must scroll freely, so centering is turned off.
            uiCenterComponent.enabled = false;
        }
    }

    /// <summary>
    /// A change in the shop's product list rebuilds the view through UpdateView.
    /// </summary>
    protected virtual void Shop_ProductsListUpdated()
    {
        UpdateView();
    }

    private void AddEventHandlers()
    {
        // Each subscription here has a matching removal in RemoveEventHandlers, which OnDisable
        // calls.
        player.Resources.MoneyUpdated += Player_MoneyUpdated;
        this.Shop.ProductsListUpdated += Shop_ProductsListUpdated;
        this.Shop.ProductAcquiringStarted += Shop_ProductAcquiringStarted;
        this.Shop.ProductAcquiringFinished += Shop_ProductAcquiringFinished;
        this.Shop.RestorePurchasesFailed += Shop_RestorePurchasesFailed;
        this.Shop.RestorePurchasesFinished += Shop_RestorePurchasesFinished;
    }

    private void RemoveEventHandlers()
    {
        player.Resources.MoneyUpdated -= Player_MoneyUpdated;
        this.Shop.ProductsListUpdated -= Shop_ProductsListUpdated;
        this.Shop.ProductAcquiringStarted -= Shop_ProductAcquiringStarted;
        this.Shop.ProductAcquiringFinished -= Shop_ProductAcquiringFinished;
        this.Shop.RestorePurchasesFailed -= Shop_RestorePurchasesFailed;
        this.Shop.RestorePurchasesFinished -= Shop_RestorePurchasesFinished;
    }

    private void RemoveAnchors()
    {
        if (!isAnchorsRemoved)
        {
            StartCoroutine(WaitAndRemoveAnchors());
        }
    }

    private IEnumerator WaitAndRemoveAnchors()
    {
        // Waits two frames so the panel's anchors can lay it out before they are removed; after
        // that, the panel keeps that layout.
        yield return null;
        yield return null;
        scrollView.panel.RemoveAnchors();
        isAnchorsRemoved = true;
    }

    private IEnumerator WaitAndScrollTo(ShopProductView view)
    {
        // The scroll is put off by one frame. The Unity null test also sends destroyed views to
        // the first item.
        yield return null;
        if (view)
        {
            scrollView.ScrollItemToOrigin(view.transform, 10f);
        }
        else
        {
            scrollView.ScrollItemToOrigin(0, 10f);
        }
    }

    private void UpdateScrollView()
    {
        // Replays the show transition, then scrolls back to the first item at speed 10.
        animatedTransition.Hide(true);
        animatedTransition.Show(false);

        scrollView.ScrollItemToOrigin(0, 10f);
    }

    private void UpdateProductViews()
    {
        foreach (ShopProductView view in shopProductViews)
        {
            view.UpdateView();
        }
    }

    private void RemoveExtraViews(ICollection<ShopProduct> shopProducts)
    {
        var extraViews = new List<ShopProductView>(shopProducts.Count);
        foreach (ShopProductView view in shopProductViews)
        {
            // Presence is checked with the collection's Contains, while GetNewShopProducts matches
            // by reference.
            if (!shopProducts.Contains(view.Product))
            {
                extraViews.Add(view);
            }
        }

        // Handlers are removed and flipping views reset before the views go back to the pool for
        // reuse.
        RemoveShopProductViewsEventHandlers(extraViews);

        foreach (var view in extraViews)
        {
            shopProductViews.Remove(view);
            Pool.PutItems(view);
        }
    }

    private void AddNewViews(IList<ShopProduct> shopProducts)
    {
        var newProducts = GetNewShopProducts(shopProducts);
        var views = GetShopProductViews(newProducts);
        AddShopProductViewsEventHandlers(views);

        shopProductViews.AddRange(views);
    }

    private List<ShopProductView> GetShopProductViews(IList<ShopProduct> shopProducts)
    {
        int shopProductsCount = shopProducts.Count;
        var views = new List<ShopProductView>(shopProductsCount);
        for (int i = 0; i < shopProductsCount; i++)
        {
            var shopProduct = shopProducts[i];

            var view = Pool.GetProductView(shopProduct.GetType());
            // Pooled views are parented under the grid and given unit scale before they are
            // initialized with their product.
            view.transform.parent = listGrid.transform;
            view.transform.localScale = Vector3.one;

            view.Initialize(shopProduct);
            views.Add(view);
        }

        return views;
    }

    private List<ShopProduct> GetNewShopProducts(ICollection<ShopProduct> shopProducts)
    {
        var newProducts = new List<ShopProduct>(shopProducts.Count);
        foreach (var shopProduct in shopProducts)
        {
            // A product counts as new when no existing view holds that very instance.
            var view = shopProductViews.Find(v => ReferenceEquals(v.Product, shopProduct));
            if (view == null)
            {
                newProducts.Add(shopProduct);
            }
        }
        return newProducts;
    }

    #region ShopView Events Handlers

    private void AddShopProductViewsEventHandlers(IList<ShopProductView> shopProductViews)
    {
        if (shopProductViews != null)
        {
            for (int i = 0; i < shopProductViews.Count; i++)
            {
                var view = shopProductViews[i];
                // Only flipping views have an info button to hook; other view types get no
                // handlers.
                if (view is FlippingShopProductView)
                {
                    FlippingShopProductView flippingProductView = (FlippingShopProductView)view;
                    flippingProductView.InfoButtonClick += FlippingProductView_InfoButtonClick;
                }
            }
        }
    }

    private void RemoveShopProductViewsEventHandlers(IList<ShopProductView> shopProductViews)
    {
        if (shopProductViews != null)
        {
            for (int i = 0; i < shopProductViews.Count; i++)
            {
                var view = shopProductViews[i];
                if (view is FlippingShopProductView)
                {
                    FlippingShopProductView flippingProductView = (FlippingShopProductView)view;
                    flippingProductView.Reset();
                    flippingProductView.InfoButtonClick -= FlippingProductView_InfoButtonClick;
                }
            }
        }
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        var ray = UICamera.currentCamera.GetComponent<Camera>().ScreenPointToRay(fingerPos);
        // Uses the UI camera to cast a ray from the touch point; a touch inside the drag area
        // halts any ongoing scroll motion.
        if (dragAreaCollider.bounds.IntersectRay(ray))
        {
            StopScrolling();
        }
    }


    private void Player_MoneyUpdated(MoneyEventArgs e)
    {
        // A money change refreshes every product view.
        UpdateProductViews();
    }

    #endregion

    #region Shop events handler.

    private void Shop_ProductAcquiringStarted()
    {
        // The HUD is shown when a purchase starts and hidden when it finishes, via the two shop
        // events.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
    }

    private void Shop_ProductAcquiringFinished()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void Shop_RestorePurchasesFinished()
    {
        string title = Loc.GetTranslation("PopupConfirm", "RestorePurchasesTitle");
        string text = Loc.GetTranslation("PopupConfirm", "RestorePurchasesSuccessText");
        string confirmButtonText = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");
        PopupManager.ShowActionConfirmationDialog(title, text, confirmButtonText, null, ConfirmPopupIcon.Alert, false);
    }

    private void Shop_RestorePurchasesFailed()
    {
        string title = Loc.GetTranslation("PopupConfirm", "RestorePurchasesTitle");
        string text = Loc.GetTranslation("PopupConfirm", "RestorePurchasesFailureText");
        string confirmButtonText = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");
        PopupManager.ShowActionConfirmationDialog(title, text, confirmButtonText, null, ConfirmPopupIcon.Alert, false);
    }

    #endregion

    private void FlippingProductView_InfoButtonClick(FlippingShopProductView clickedView)
    {
        foreach (ShopProductView productView in ProductViews)
        {
            if (!ReferenceEquals(productView, clickedView) &&
                productView is FlippingShopProductView)
            {
                FlippingShopProductView flippingProductView = (FlippingShopProductView)productView;
                // Hides info on every other flipping view, leaving only the clicked one's state
                // untouched.
                flippingProductView.HideInfo();
            }
        }
    }
}
