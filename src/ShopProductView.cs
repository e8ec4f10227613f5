/*
 * Abstract base for one shop product's UI tile. Initialize checks the product against CanShow,
 * stores it, sets the name, refreshes the view and enables the info button. UpdateView refreshes
 * the price and its background, the new-arrival indicator and the discount badge from
 * GetDiscountValue. A click plays a sound and then goes to OnAcquiringAvailable or
 * OnAcquiringUnavailable, depending on Product.CanAcquire. Subclasses may show a confirmation
 * popup whose OK result runs OnAcquireConfirmed, which acquires by default. The default ordering
 * is ascending by price.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Tweaks;
using UnityEngine;

public abstract class ShopProductView : MonoBehaviour, IComparable<ShopProductView>
{
    [SerializeField]
    [Tooltip("Component responsible for visualization of any price in game.")]
    private PriceView priceView;

    [Tooltip("The label showing the caption shop's item.")]
    [SerializeField]
    private UILabel nameLabel;

    [Tooltip("Game object indicating whether the shop product is new arrival or not.")]
    [SerializeField]
    private GameObject newIndicator;

    [Tooltip("Price background sprite.")]
    [SerializeField]
    private UISprite priceBackground;

    [Tooltip("Label, indicating the value of discount if it is available.")]
    [SerializeField]
    private UILabel discountValueLabel;

    [Tooltip("Game object, indicating if discount is available for the chest product.")]
    [SerializeField]
    private GameObject discountAvailableIndicator;

    [SerializeField]
    [Tooltip("Sound to play on press.")]
    private AudioKeys.UISfx onClickSound = AudioKeys.UISfx.ButtonClick;

    public ShopProduct Product { get; private set; }

    protected PriceView PriceView
    {
        get
        {
            return priceView;
        }
    }

    public abstract bool CanShow(Type productType);

    public virtual void Initialize(ShopProduct product)
    {
        // The check runs before any state changes, so Product stays unset when an
        // ArgumentException is thrown.
        if(!CanShow(product.GetType()))
        {
            string message = string.Format(
                "The view of type {0} is not suitable for representation of the shop's product of type {1}",
                GetType().Name,
                product.GetType().Name);

            throw new ArgumentException(message);
        }

        Product = product;

        nameLabel.text = product.Name;

        // UpdateView reads Product, so it must run after Product is assigned.
        UpdateView();

        EnableInfoButton();
    }

    public virtual void UpdateView()
    {
        UpdatePriceLabel();

        UpdateNewArrivalIndicator();

        UpdateDiscount();
    }

    public virtual int CompareTo(ShopProductView other)
    {
        return Product.Price.CompareTo(other.Product.Price);
    }

    public virtual void EnableInfoButton()
    {
    }

    public virtual void DisableInfoButton()
    {
    }

    protected static void SetPictureForSprite(UITexture sprite, string pictureName)
    {
        // The material path is built from the picture name, so "VIPBadge" loads
        // "UI/ShopIcons/VIPBadge_mt". If the material is missing or the sprite is null, the sprite
        // is left unchanged.
        IResourceHelper resourceHelper = new ResourcesHelper();

        Material pictureMaterial = resourceHelper.LoadMaterial("UI/ShopIcons/" + pictureName + "_mt");
        if(pictureMaterial != null && sprite != null)
        {
            sprite.material = pictureMaterial;
            sprite.MakePixelPerfect();
        }
    }

    protected static void SetWidgetsColor(GameObject parentGo, Color color)
    {
        if(parentGo == null)
        {
            return;
        }

        // Includes a widget on parentGo itself; inactive children are skipped by this overload.
        UIWidget[] widgets = parentGo.GetComponentsInChildren<UIWidget>();
        foreach(var widget in widgets)
        {
            widget.color = color;
        }
    }

    protected virtual void UpdatePriceLabel(bool needToUpdatePriceBackground = true)
    {
        SetPrice(Product.Price);

        // The free-price background is used only when the price is zero and the flag is true.
        // Passing false keeps the normal background even for a free product.
        priceBackground.color = Product.Price.IsZero && needToUpdatePriceBackground ? Constants.Colors.FREE_PRICE_BACKGROUND : Constants.Colors.PRICE_BACKGROUND;
    }

    protected void SetVisiblePrice(bool isVisible)
    {
        if(priceView)
        {
            priceView.gameObject.SetActive(isVisible);
        }
    }

    protected void Acquire()
    {
        Product.Acquire();
    }

    protected void ShowAcquireConfirmationPopup(string popupTitle, ConfirmPopupIcon popupIcon, string messageTemplate)
    {
        // Only an OK result acquires; any other dialog result does nothing.
        Action<DialogResult> dialogResultAction = result =>
        {
            if(result == DialogResult.OK)
            {
                OnAcquireConfirmed();
            }
        };

        // In the template, {0} receives the product name and {1} the formatted price.
        var message = string.Format(messageTemplate, Product.Name, Product.Price.Formatted);

        PopupManager.ShowPriceConfirmationDialog(popupTitle, message, Product.Price, dialogResultAction, popupIcon, false);
    }

    protected virtual void OnAcquireConfirmed()
    {
        Acquire();
    }

    protected void SetDiscountEnabled(bool isEnabled)
    {
        discountAvailableIndicator.SetActive(isEnabled);
    }

    protected virtual double GetDiscountValue()
    {
        return 0;
    }

    private string GetDiscountValueText(double discountValue)
    {
        // The fraction is scaled to a percentage before formatting, so 0.25 is passed as 25 and
        // wrapped as "-{value}%".
        string discountValuePercentage = FormatNumberWithDelimiters.GetFormatedDouble(discountValue * 100, ',', '.', 3, 2);
        string discountValueText = string.Format("-{0}%", discountValuePercentage);

        return discountValueText;
    }

    private void UpdateDiscount()
    {
        var discountValue = GetDiscountValue();
        // A zero or negative value hides the badge; the base GetDiscountValue returns 0, so the
        // badge stays hidden unless a subclass overrides it.
        if(discountValue > 0)
        {
            discountValueLabel.text = GetDiscountValueText(discountValue);
            SetDiscountEnabled(true);
        }
        else
        {
            SetDiscountEnabled(false);
        }
    }

    private void UpdateNewArrivalIndicator()
    {
        if(newIndicator)
        {
            newIndicator.SetActive(Product.IsNewArrival);
        }
    }

    private void SetPrice(Price price)
    {
        if(priceView)
        {
            priceView.ShowPrice(price);
        }
    }

    private void OnClick()
    {
        // The sound is skipped when it is set to NoSound or when no audio controller instance
        // exists.
        if (onClickSound != AudioKeys.UISfx.NoSound && PersistentGenericSingleton<AudioController>.Instance != null)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(onClickSound);
        }

        if(Product.CanAcquire())
        {
            OnAcquiringAvailable();
        }
        else
        {
            OnAcquiringUnavailable();
        }
    }

    protected abstract void OnAcquiringAvailable();

    protected abstract void OnAcquiringUnavailable();
}
