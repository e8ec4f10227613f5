/*
 * Shows one shop product in one of three modes: plain info, important info, or an advertisement
 * that opens the shop on accept. A Setup call picks the mode, then stores the product and the
 * accept callback and takes a pooled product view. Show then plays the product's sound, starts the
 * view animation and turns on one particle effect. Hide only stops the sound and animates out. The
 * real close happens when the animation reports Hidden: the view returns to the pool, buttons are
 * restored, base.Hide runs, and the accept callback fires only if the accept button was pressed.
 * Setup must precede Show, because the sound and effects read the stored product.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Barracks;
using Dranera.PocketTroopers.Chests;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Service.Audio;
using UnityEngine;

/// <summary>
/// Popup which represents information about one particular <see cref="ShopProduct"/>.
/// </summary>
public sealed class PopupShopProductInfo : Popup
{
    [Tooltip("Label showing summary description of the shop product.")]
    [SerializeField]
    private UILabel summaryLabel;

    [Tooltip("Pivot for the shop product to view.")]
    [SerializeField]
    private Transform productViewPivot;

    [Tooltip("Button rejecting the proposal of the shop product info pop-up.")]
    [SerializeField]
    private UIEventButton rejectButton;

    [Tooltip("Button accepting the proposal of the shop product info pop-up.")]
    [SerializeField]
    private UIEventButton acceptButton;

    [Tooltip("Label showing text on accept button.")]
    [SerializeField]
    private UILabel acceptLabel;

    [Tooltip("Object responsible for animated view show/hide.")]
    [SerializeField]
    private UITransition viewAnimation;

    [Tooltip("Object blocking input on pop-up if enabled.")]
    [SerializeField]
    private GameObject inputBlock;

    [Tooltip("Array of views visualizing benefits of the product acquiring.")]
    [SerializeField]
    private ShopProductBenefitView[] productBenefitViews;

    [Tooltip("Particles to show when the advertisement of gold multiplier shop product is shown.")]
    [SerializeField]
    private GameObject goldMultiplierFx;

    [Tooltip("Particles to show when the advertisement of starter pack shop product is shown.")]
    [SerializeField]
    private GameObject starterPackFx;

    [Tooltip("Particles to show when the advertisement of gold pack shop product is shown.")]
    [SerializeField]
    private GameObject goldPackFx;

    [Tooltip("Particles to show when the advertisement of gold multi pack shop product is shown.")]
    [SerializeField]
    private GameObject goldMultiPackFx;

    [Tooltip("Particles to show when the advertisement of gold xmas pack shop product is shown.")]
    [SerializeField]
    private GameObject xmasPackFx;

    /// <summary>
    /// Shared pool the product view is borrowed from in SetupProductView and returned to in
    /// ViewAnimation_Hidden.
    /// </summary>
    private ShopProductViewsPool Pool
    {
        get
        {
            return ShopProductViewsPool.Instance;
        }
    }

    /// <summary>
    /// Borrowed from the pool for the current product and held until the hide animation ends.
    /// </summary>
    private ShopProductView shopProductView;
    /// <summary>
    /// Set by the accept and reject buttons and reset in every Setup. It decides whether onAccept
    /// runs after hiding.
    /// </summary>
    private bool isAccepted;
    /// <summary>
    /// Read by the sound, particle and shop-navigation code. It is cleared only after onAccept has
    /// run.
    /// </summary>
    private ShopProduct product;

    private Action onAccept;

    protected override void Awake()
    {
        base.Awake();

        // Puts the animated view into its hidden state before anything is shown.
        viewAnimation.Hide(true);
        rejectButton.Click += RejectButton_Click;
        acceptButton.Click += AcceptButton_Click;
        viewAnimation.Hidden += ViewAnimation_Hidden;
        viewAnimation.Shown += ViewAnimation_Shown;
    }

    public void SetupInfo(ShopProductInfo productInfo)
    {
        SetupShowMode(ShowMode.Info);
        this.Setup(productInfo, null);
    }

    public void SetupAdvertisement(ShopProductInfo advertisementData, Action onAccept)
    {
        // Delegates combine in order, so the shop opens first and the caller's callback runs after
        // it. With a null callback, only NavigateToShop runs.
        var resultOnAccept = onAccept == null ? NavigateToShop : NavigateToShop + onAccept;
        SetupShowMode(ShowMode.Advertisement);
        this.Setup(advertisementData, resultOnAccept);
    }

    public void SetupImportantInfo(ShopProductInfo productInfo, Action onAccept)
    {
        // Uses the caller's callback as given, without shop navigation.
        SetupShowMode(ShowMode.ImportantInfo);
        this.Setup(productInfo, onAccept);
    }

    /// <summary>
    /// The product must already be set by a Setup call, because the sound and particles below are
    /// chosen from it.
    /// </summary>
    public override void Show()
    {
        base.Show();
        this.PlaySfx(GetAnimationSfx());
        viewAnimation.Show(false);
        this.ShowVfx(this.product);
    }

    /// <summary>
    /// Does not call base.Hide itself. The pop-up closes in ViewAnimation_Hidden once the animation
    /// ends, so this must run while the product is still set for the sound lookup.
    /// </summary>
    public override void Hide()
    {
        StopSfx(GetAnimationSfx());
        viewAnimation.Hide(false);
    }

    /// <summary>
    /// The mode must already be applied, and isAccepted is cleared so a previous accept cannot
    /// trigger this callback.
    /// </summary>
    private void Setup(ShopProductInfo productInfo, Action onAccept)
    {
        this.onAccept = onAccept;
        this.isAccepted = false;

        summaryLabel.text = productInfo.Summary;
        SetCaption(productInfo.Tagline);

        SetupProductView(productInfo.Product);
        SetupProductBenefitViews(productInfo.Benefits, productInfo.Product);
    }

    private void SetupProductView(ShopProduct product)
    {
        this.product = product;

        // Views are pooled per product runtime type. The view is re-parented and its transform
        // reset so it sits at the pivot.
        shopProductView = Pool.GetProductView(product.GetType());
        shopProductView.transform.SetParent(productViewPivot);
        shopProductView.transform.Reset();

        shopProductView.Initialize(product);
        // The view's own info button is switched off while it is shown inside this pop-up.
        shopProductView.DisableInfoButton();
    }

    /// <summary>
    /// Fills benefit slots in order and deactivates the leftover slots. For example, with 4 slots
    /// and 2 benefits, slots 0 and 1 show benefits and slots 2 and 3 are hidden. Benefits beyond
    /// the slot count are not shown.
    /// </summary>
    private void SetupProductBenefitViews(IList<ShopProductBenefit> benefits, ShopProduct product)
    {
        for (var index = 0; index < productBenefitViews.Length; index++)
        {
            var benefitView = productBenefitViews[index];

            if (index < benefits.Count)
            {
                var benefit = benefits[index];
                Color benefitViewColor = GetBenefitViewColor(product, index);

                benefitView.gameObject.SetActive(true);
                benefitView.Setup(benefit, benefitViewColor);
            }
            else
            {
                benefitView.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Info mode can be dismissed by the fade panel, has no reject button and takes input at once.
    /// ImportantInfo has neither the reject nor the close button. Advertisement shows both. The
    /// last two modes block input until the show animation ends.
    /// </summary>
    private void SetupShowMode(ShowMode showMode)
    {
        this.CanBeHidedByFadePanel = (showMode == ShowMode.Info);
        this.rejectButton.gameObject.SetActive(showMode == ShowMode.Advertisement);
        this.CloseButton.gameObject.SetActive(showMode != ShowMode.ImportantInfo);
        this.SetEnabledInput(showMode == ShowMode.Info);
        this.acceptLabel.text = GetAcceptButtonLabel(showMode);
    }

    private string GetAcceptButtonLabel(ShowMode showMode)
    {
        // Only Advertisement has its own label. Info, ImportantInfo and any other value all use
        // InfoAcceptButton.
        switch (showMode)
        {
            case ShowMode.Info: return Loc.GetTranslation("PopupProductInfo", "InfoAcceptButton");
            case ShowMode.ImportantInfo: return Loc.GetTranslation("PopupProductInfo", "InfoAcceptButton");
            case ShowMode.Advertisement: return Loc.GetTranslation("PopupProductInfo", "AdvertisementAcceptButton");
            default: return Loc.GetTranslation("PopupProductInfo", "InfoAcceptButton");
        }
    }

    /// <summary>
    /// Known product types alternate light and dark colors by even and odd index: index 0 is light,
    /// 1 is dark, 2 is light. Any other product gets DARK_HAKKI for every row.
    /// </summary>
    private Color GetBenefitViewColor(ShopProduct product, int index)
    {
        if (product is MultiplierProduct)
        {
            return index % 2 == 0 ? Constants.Colors.ADS_PRODUCT_PURPLE_LIGHT : Constants.Colors.ADS_PRODUCT_PURPLE_DARK;
        }

        if (product is StarterPackProduct)
        {
            return index % 2 == 0 ? Constants.Colors.ADS_PRODUCT_PURPLE_LIGHT : Constants.Colors.ADS_PRODUCT_PURPLE_DARK;
        }

        if (product is OfficerPackProduct)
        {
            return index % 2 == 0 ? Constants.Colors.ADS_PRODUCT_BLUE_LIGHT : Constants.Colors.ADS_PRODUCT_BLUE_DARK;
        }

        if (product is XmasPackProduct)
        {
            return index % 2 == 0 ? Constants.Colors.ADS_PRODUCT_SCARLET_LIGHT : Constants.Colors.ADS_PRODUCT_SCARLET_DARK;
        }

        if (product is ChestProduct)
        {
            return index % 2 == 0 ? Constants.Colors.ADS_PRODUCT_GREEN_LIGHT : Constants.Colors.ADS_PRODUCT_GREEN_DARK;
        }

        return Constants.Colors.DARK_HAKKI;
    }

    private void SetEnabledInput(bool isEnabled)
    {
        // Input is blocked by activating the overlay, so enabling input means deactivating it.
        this.inputBlock.SetActive(!isEnabled);
    }

    /// <summary>
    /// Turns both buttons back on after hiding. The next SetupShowMode turns off whichever buttons
    /// its mode does not use.
    /// </summary>
    private void EnableReject()
    {
        this.CloseButton.gameObject.SetActive(true);
        this.rejectButton.gameObject.SetActive(true);
    }

    private void NavigateToShop()
    {
        // Runs inside ViewAnimation_Hidden before the product is cleared, so it still sees the
        // shown product.
        PopupManager.ShowShop(this.product);
    }

    /// <summary>
    /// Multiplier products use one sound, and chest, starter, officer and xmas packs share another.
    /// Any other product logs an error and gets None.
    /// </summary>
    private AudioKeys.UISfx GetAnimationSfx()
    {
        if (this.product is MultiplierProduct)
        {
            return AudioKeys.UISfx.MultiplierInfoPopup;
        }

        if (this.product is ChestProduct || this.product is StarterPackProduct || this.product is OfficerPackProduct || this.product is XmasPackProduct)
        {
            return AudioKeys.UISfx.ChestInfoPopup;
        }

        Logger.LogError("Can't find sfx for current shop product");

        return AudioKeys.UISfx.None;
    }

    private void PlaySfx(AudioKeys.UISfx sfx)
    {
        AudioController.Instance.PlayUISfx(sfx);
    }

    private void StopSfx(AudioKeys.UISfx sfx)
    {
        AudioController.Instance.StopUISfx(sfx);
    }

    /// <summary>
    /// All five effects are switched off first, then at most one is turned on. A chest gets an
    /// effect only at PermanentGold or PromoGold quality.
    /// </summary>
    private void ShowVfx(ShopProduct product)
    {
        this.goldMultiplierFx.SetActive(false);
        this.starterPackFx.SetActive(false);
        this.goldPackFx.SetActive(false);
        this.goldMultiPackFx.SetActive(false);
        this.xmasPackFx.SetActive(false);

        if (product is MultiplierProduct)
        {
            this.goldMultiplierFx.SetActive(true);
        }
        else if (product is StarterPackProduct || product is OfficerPackProduct)
        {
            this.starterPackFx.SetActive(true);
        }
        else if (product is XmasPackProduct)
        {
            this.xmasPackFx.SetActive(true);
        }
        else if (product is ChestProduct && this.IsAdvancedGoldChest((ChestProduct)product))
        {
            this.SetGoldPackFx((ChestProduct)product);
        }
    }

    private bool IsAdvancedGoldChest(ChestProduct chestProduct)
    {
        return chestProduct.ChestQuality == ChestQuality.PermanentGold || chestProduct.ChestQuality == ChestQuality.PromoGold;
    }

    private void SetGoldPackFx(ChestProduct chestProduct)
    {
        // For a gold chest, a count of 3 selects the multi-pack effect and a count of 1 selects
        // the single-pack effect.
        if (chestProduct.ChestsCount > 1)
        {
            this.goldMultiPackFx.SetActive(true);
        }
        else
        {
            this.goldPackFx.SetActive(true);
        }
    }

    private void HideParticles()
    {
        this.goldMultiplierFx.SetActive(false);
        this.starterPackFx.SetActive(false);
        this.goldPackFx.SetActive(false);
        this.xmasPackFx.SetActive(false);
    }

    private void RejectButton_Click()
    {
        this.isAccepted = false;
        Hide();
    }

    private void AcceptButton_Click()
    {
        this.isAccepted = true;
        Hide();
    }

    private void ViewAnimation_Shown()
    {
        SetEnabledInput(true);
    }

    /// <summary>
    /// Fires at the end of the hide animation. The view is returned, particles and buttons are
    /// reset and base.Hide runs before onAccept, so the callback can open another pop-up. Clearing
    /// onAccept and the product afterwards keeps a later hide from reusing them.
    /// </summary>
    private void ViewAnimation_Hidden()
    {
        this.Pool.PutItems(this.shopProductView);
        this.HideParticles();
        this.EnableReject();
        base.Hide();

        if (this.isAccepted && this.onAccept != null)
        {
            this.onAccept();
        }

        this.onAccept = null;
        this.product = null;
    }

    /// <summary>
    /// Chooses the button layout, input blocking and accept label that SetupShowMode applies.
    /// </summary>
    private enum ShowMode
    {
        Info = 1,
        ImportantInfo = 2,
        Advertisement = 3
    }
}
