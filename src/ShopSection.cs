/*
 * Controls one shop tab: its select button, check mark, new-items indicator and ShopView. Awake
 * caches the shop, wires the button and starts with the section hidden. Clicking the button while
 * the section is inactive raises Selected, and a listener decides whether to call ShowSection. The
 * first ShowSection after a hide shows the view and schedules clearing of the new-arrival flags
 * for this product type. The new-items indicator is shown only while the section is inactive and
 * new arrivals of its type exist. SetSectionState decides whether the tab button is shown and
 * enabled.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity;
using UnityEngine;
using Dranera.PocketTroopers;

public class ShopSection : MonoBehaviour
{
    /// <summary>
    /// Both opacity constants are 1f, so the button's alpha is the same in the Available and
    /// Unavailable states.
    /// </summary>
    private const float DISABLE_STATE_OPACITY = 1f;
    private const float ENABLE_STATE_OPACITY = 1f;
    
    [Tooltip("View, which is responsible for representation of the encapsulated shop's section.")]
    [SerializeField]
    private ShopView shopView;
    [Tooltip("Reference to the button, which switches on the encapsulated shop's section")]
    [SerializeField]
    private UIEventButton selectButton;
    [Tooltip("Mark, which indicates if the encapsulated shop's section is currently active.")]
    [SerializeField]
    private GameObject checkMark;
    [Tooltip("Mark, which indicates if there exist new products in the encapsulated shop's section.")]
    [SerializeField]
    private GameObject newItemsIndicator;
    [Tooltip("Reference to the button root object.")]
    [SerializeField]
    private GameObject sectionButtonRoot;

    private UISprite buttonSprite;

    private Shop shop;

    public event Action<ShopProductType> Selected;

    public ShopProductType ShopProductType
    {
        get { return shopView.ShopProductType; }
    }

    public ShopView View
    {
        get { return shopView; }
    }

    public bool IsActive { get; private set; }

    protected virtual void Awake()
    {
        shop = GameContext.Game.Shop;
        selectButton.Click += SelectButton_Click;
        buttonSprite = selectButton.GetComponent<UISprite>();
        // HideSection is virtual, so subclass overrides such as ChestsSection's also run here
        // during Awake.
        HideSection();
    }

    private void Start()
    {
        shopView.UpdateView();
    }

    public virtual void ShowSection()
    {
        // Calling ShowSection again on an active section does not re-show the view or reset
        // arrivals; it only refreshes the indicator and the check mark.
        if (IsActive == false)
        {
            IsActive = true;
            shopView.Show();
            ResetNewArrivals();
        }

        // IsActive is true at this point, so the indicator is always turned off when the section
        // is shown.
        UpdateNewArrivalsIndicator();
        checkMark.SetActive(true);
    }

    public virtual void HideSection()
    {
        // IsActive is cleared before the indicator refresh, so the indicator can reappear if new
        // arrivals exist.
        IsActive = false;
        UpdateNewArrivalsIndicator();
        checkMark.SetActive(false);
        shopView.Hide();
    }

    public void SetSectionState(ShopSectionAvailabilityState availabilityState)
    {
        switch (availabilityState)
        {
            case ShopSectionAvailabilityState.Available:
                sectionButtonRoot.SetActive(true);
                buttonSprite.alpha = ENABLE_STATE_OPACITY;
                selectButton.isEnabled = true;
                break;
            case ShopSectionAvailabilityState.Unavailable:
                sectionButtonRoot.SetActive(true);
                // An unavailable section is also hidden, and its button stays visible but
                // disabled.
                HideSection();
                buttonSprite.alpha = DISABLE_STATE_OPACITY;
                selectButton.isEnabled = false;
                break;
            // Hidden only deactivates the button root; it neither hides the section nor changes
            // IsActive.
            case ShopSectionAvailabilityState.Hidden:
                sectionButtonRoot.SetActive(false);
                break;
        }
    }

    private bool IsNewArrivalsAvailable()
    {
        var arrivals = GetNewArrivals();
        return arrivals.Count > 0;
    }

    private void UpdateNewArrivalsIndicator()
    {
        newItemsIndicator.SetActive(IsNewArrivalsAvailable() && !IsActive);
    }

    private void ResetNewArrivals()
    {
        // The shop's new-arrival reset for this product type is passed to ExecuteDelayed with 0.1f
        // instead of being run inline.
        this.ExecuteDelayed(() => shop.ResetNewArrivals(ShopProductType), 0.1f);
    }

    private IList<ShopProduct> GetNewArrivals()
    {
        // Counts products of this section's type that are flagged as new arrivals.
        return shop.GetShopProducts(product => product.Type == ShopProductType && product.IsNewArrival);
    }

    private void SelectButton_Click()
    {
        if (IsActive == false)
        {
            OnSelected(ShopProductType);
        }
    }

    private void OnSelected(ShopProductType productType)
    {
        // Copying the event to a local variable keeps the null check and the call on the same
        // delegate, even if it is unsubscribed in between.
        var handler = Selected;
        if (handler != null)
        {
            handler(productType);
        }
    }
}
