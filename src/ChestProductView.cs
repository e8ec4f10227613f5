/*
 * Serves as the base view for chest products. Initialize sets the picture from the chest's picture
 * name. UpdateView refreshes the description, the "xN" count badge and the background colour.
 * Buying a chest with a non-zero price first shows a confirmation popup whose message depends on
 * the price type; a zero price goes straight to OnAcquireConfirmed. If the player cannot cover the
 * price, a dialog offers to buy the missing resource, and accepting it acquires a resource product
 * whose completion continues with OnAcquireConfirmed. Confirmation plays collect FX through the
 * system passed to SetupCollectFXSystem, so that system must be set before any purchase is
 * confirmed.
 */
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Base class for chest shop product views.
/// </summary>
public abstract class ChestProductView : ShopProductView, IChestFXCollectable
{
    [SerializeField]
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    private UITexture productPicture;
    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField, Tooltip("Reference to the product background sprite.")]
    private GameObject productBackground;
    [Tooltip("Button which shows info about the chest.")]
    [SerializeField]
    private UIEventButton infoButton;
    [Tooltip("Label showing the information about count of chests.")]
    [SerializeField]
    private UILabel chestsCountLabel;
    [SerializeField, Tooltip("Chests count root object.")]
    private GameObject chestsCountRoot;

    /// <summary>
    /// Set from outside by SetupCollectFXSystem and used only in OnAcquireConfirmed; it stays null
    /// until that setup call is made.
    /// </summary>
    private ShopChestCollectFXSystem collectFXSystem;

    [SerializeField, Tooltip("Color of the background of the view.")]
    private Color goldBackgroundColor = Color.green;

    protected UILabel DescriptionLabel
    {
        get { return descriptionLabel; }
    }

    /// <summary>
    /// Product must be a ChestProduct; any other product type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    private ChestProduct ChestProduct
    {
        get { return (ChestProduct)Product; }
    }

    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base.Awake, or the info button will not respond
        // to clicks.
        infoButton.Click += InfoButton_Click;
    }
    
    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);
        SetPictureForSprite(productPicture, ChestProduct.PictureName);
    }

    public override void UpdateView()
    {
        base.UpdateView();

        descriptionLabel.text = Product.Description;

        UpdateCount();
        UpdateColor();
    }

    public override void EnableInfoButton()
    {
        infoButton.gameObject.SetActive(true);
    }

    public override void DisableInfoButton()
    {
        infoButton.gameObject.SetActive(false);
    }
    
    public void SetupCollectFXSystem(ShopChestCollectFXSystem collectFXSystem)
    {
        this.collectFXSystem = collectFXSystem;
    }

    protected override void OnAcquiringAvailable()
    {
        // Free chests skip the confirmation popup entirely and are confirmed at once.
        if (Product.Price.IsZero == false)
        {
            string headerText = Loc.GetTranslation("PopupConfirm", "ChestBuyTitle");
            ConfirmPopupIcon hintIcon = ConfirmPopupIcon.Alert;
            string messageTemplate = GetMessageTemplate();

            ShowAcquireConfirmationPopup(headerText, hintIcon, messageTemplate);
        }
        else
        {
            OnAcquireConfirmed();
        }
    }

    protected override void OnAcquiringUnavailable()
    {
        PopupManager.ShowCannotCoverPriceDialog(Product.Price, ResourceBuyAcceptedHandler);
    }

    protected override void OnAcquireConfirmed()
    {
        base.OnAcquireConfirmed();
        // The FX starts from this view's world position and plays once per chest, using the
        // chest's picture name.
        collectFXSystem.PlayCollectFX(transform.position, ChestProduct.ChestsCount, ChestProduct.PictureName);
    }

    protected override double GetDiscountValue()
    {
        // GameConfigProvider is used through its IChestConfiguration interface to look up the
        // discount by chest id.
        IChestConfiguration chestConfiguration = new GameConfigProvider();
        return chestConfiguration.GetChestDiscount(ChestProduct.Id);
    }

    private string GetMessageTemplate()
    {
        switch (Product.Price.Type)
        {
            case PriceType.Cash:
                return Loc.GetTranslation("PopupConfirm", "DefaultBuyMessageCash");
            case PriceType.Stars:
                return Loc.GetTranslation("PopupConfirm", "DefaultBuyMessageStars");
            default:
                return Loc.GetTranslation("PopupConfirm", "DefaultBuyMessage");
        }
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        // This looks up the product that sells the missing resource in the amount chosen in the
        // dialog. The binding receives OnAcquireConfirmed as its continuation, so the chest
        // purchase proceeds after the resource purchase.
        ShopProduct product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        var acquiringBinding = new ProductAcquiringBinding(product, OnAcquireConfirmed);
        acquiringBinding.Execute();
    }

    private void UpdateCount()
    {
        // The badge is shown only for more than one chest, although the label text is always
        // written; for example, a count of 3 produces "x3", and a count of 1 hides the badge.
        chestsCountRoot.SetActive(ChestProduct.ChestsCount > 1);
        chestsCountLabel.text = string.Format("x{0}", ChestProduct.ChestsCount);
    }

    private void UpdateColor()
    {
        SetWidgetsColor(productBackground, goldBackgroundColor);
    }

    private void InfoButton_Click()
    {
        var infoAssembler = new ChestProductInfoAssembler();
        var info = infoAssembler.GetChestProductInfo(ChestProduct);
        PopupManager.ShowProductInfo(info);
    }
}
