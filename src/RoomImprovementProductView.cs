/*
 * Flippable shop tile for room improvements. The front shows the picture, the next level, a price
 * or a requirement line and parameter rows, colored by the room that contains the improvement, and
 * the name label sits on the back side. Tiles of this kind sort by required level, price, room,
 * current level and max level. A buy tap on the front opens a confirmation and raises Selected,
 * while any tap on the back only flips to the front. When the upgrade cannot be bought, a hint or
 * the cannot-cover-price dialog explains why, and accepting that dialog binds a resource purchase
 * to this view's Acquire.
 */
using System;

using UnityEngine;

using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

public sealed class RoomImprovementProductView : FlippingShopProductView
{
	#region Events

	/// <summary>
	/// Raised right after the front-side confirmation popup is requested on a buy tap.
	/// </summary>
	public event Action Selected;

	#endregion

	#region Public Members

	[SerializeField]
	[Tooltip("The label showing the caption shop's item at the back side of the view.")]
	private UILabel backSideNameLabel;
	[SerializeField]
	[Tooltip("Label, showing description of the encapsulated shop room improvement.")]
	private UILabel descriptionLabel;
	[SerializeField]
	[Tooltip("Label, showing next available level of the encapsulated room improvement.")]
	private UILabel levelLabel;
	[SerializeField]
	[Tooltip("Array of views, representing concrete improvements' parameters.")]
	private RoomImprovementParameterView[] improvementParameters;
	[SerializeField]
	[Tooltip("Label, showing information about upgrade requirement.")]
	private UILabel upgradeRequirementLabel;
	[SerializeField]
	[Tooltip("Background sprite of the front side of the view.")]
	private GameObject frontSideBackground;
	[SerializeField]
	[Tooltip("Sprite, representing the encapsulated improvement's upgrade.")]
	private UITexture improvementPicture;
	[SerializeField]
	[Tooltip("Game object indicating whether the room improvement is fully upgraded or not.")]
	private GameObject fullyUpgradedIndicator;
	/// <summary>
	/// The four room color defaults are 0 to 255 channel values divided by 255, and values set in
	/// the inspector replace them.
	/// </summary>
	[SerializeField]
	[Tooltip("Background's color of the front side of the view for the improvement of the HQ.")]
	private Color hqColor = new Color(85 / 255f, 140 / 255f, 34 / 255f);
	[SerializeField]
	[Tooltip("Background's color of the front side of the view for the improvement of the gym.")]
	private Color gymColor = new Color(1f, 164 / 255f, 46 / 255f);
	[SerializeField]
	[Tooltip("Background's color of the front side of the view for the improvement of the hospital.")]
	private Color hospitalColor = new Color(42 / 255f, 141 / 255f, 209 / 255f);
	[SerializeField]
	[Tooltip("Background's color of the front side of the view for the improvement of the warehouse.")]
	private Color warehouseColor = new Color(1f, 110 / 255f, 81 / 255f);

	#endregion

	#region Public Methods

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        var improvementProduct = (RoomImprovementProduct)product;

        this.FillUpgradeParameters(improvementProduct);
        this.SetImprovementPicture(improvementProduct.PictureName);
        this.backSideNameLabel.text = product.Name;
        this.descriptionLabel.text = improvementProduct.Description;

        // The level label is hidden once the improvement is fully upgraded, but its text is still
        // set.
        this.SetupImprovementLevelLabel(improvementProduct);
    }

    public override void UpdateView()
    {
        base.UpdateView();
        this.UpdateColor();
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is RoomImprovementProductView)
        {
            RoomImprovementProduct thisProduct = (RoomImprovementProduct)this.Product;
            RoomImprovementProduct otherProduct = (RoomImprovementProduct)other.Product;

            // The keys are tried in order until one differs: required improvement level, price,
            // containing room, current level, then max level. For example, equal required levels
            // with prices 100 and 200 give -1 from the price step.
            int thisRequiredLevelNumber = thisProduct.RequiredImprovementLevel;
            int otherRequiredLevelNumber = otherProduct.RequiredImprovementLevel;
            if (thisRequiredLevelNumber != otherRequiredLevelNumber)
            {
                return thisRequiredLevelNumber.CompareTo(otherRequiredLevelNumber);
            }

            int priceCompareResult = thisProduct.Price.CompareTo(otherProduct.Price);
            if (priceCompareResult != 0)
            {
                return priceCompareResult;
            }

            var thisContainingRoom = thisProduct.ImprovementName.GetContainingRoom();
            var otherContainingRoom = otherProduct.ImprovementName.GetContainingRoom();
            int containingRoomCompareResult = thisContainingRoom.CompareTo(otherContainingRoom);
            if (containingRoomCompareResult != 0)
            {
                return containingRoomCompareResult;
            }

            var currentLevelCompareResult = thisProduct.ImprovementLevel.CompareTo(otherProduct.ImprovementLevel);
            if (currentLevelCompareResult != 0)
            {
                return currentLevelCompareResult;
            }

            return thisProduct.ImprovementMaxLevel.CompareTo(otherProduct.ImprovementMaxLevel);
        }

        // Tile types outside this kind defer to the base comparison.
        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(RoomImprovementProduct);
    }

	#endregion

	#region Protected Methods

    protected override void UpdatePriceLabel(bool needToUpdatePriceBackground = true)
    {
        // Passes false so the base never refreshes the price background; the caller's argument is
        // ignored.
        base.UpdatePriceLabel(false);

        RoomImprovementProduct improvementProduct = (RoomImprovementProduct)this.Product;
        bool isFullyUpgraded = improvementProduct.IsImprovementFullyUpgraded;
        bool isUpgradeRequirementFullfilled = improvementProduct.IsUpgradeRequirementSatisfied;

        // Fully upgraded shows the indicator and hides the price. Otherwise the price shows only
        // when the requirement is met. The requirement line shows whenever the requirement is
        // unmet, even on a fully upgraded tile.
        this.fullyUpgradedIndicator.SetActive(isFullyUpgraded);
        this.SetVisiblePrice(!isFullyUpgraded && isUpgradeRequirementFullfilled);
        this.SetUpgradeRequirementVisible(!isUpgradeRequirementFullfilled);
    }

    protected override void OnAcquiringAvailable()
    {
        // From the front side a buy tap asks for confirmation, and from the back it only flips
        // back, so a tile showing its info side never buys.
        if (this.ViewFlipping.IsFrontSide)
        {
            string titleText = Loc.GetTranslation("PopupConfirm", "DissmisTitle");
            string defaultMessage = Loc.GetTranslation("PopupConfirm", "DefaultBuyMessageCash");
            this.ShowAcquireConfirmationPopup(titleText, ConfirmPopupIcon.Alert, defaultMessage);
            OnSelected();
        }
        else
        {
            // HideInfo flips the view back to its front side.
            this.HideInfo();
        }
    }

    protected override void OnAcquiringUnavailable()
    {
        if (this.ViewFlipping.IsFrontSide)
        {
            var improvementProduct = (RoomImprovementProduct)this.Product;
            this.HandleAquireUnavailable(improvementProduct);
        }
        else
        {
            this.HideInfo();
        }
    }

	#endregion

	#region Private Methods

    /// <summary>
    /// Reached only from the front side, when the base reports that acquiring is unavailable.
    /// </summary>
    private void HandleAquireUnavailable(RoomImprovementProduct improvementProduct)
    {
        // The checks run in priority order: max level, then the unmet requirement, then price. If
        // all of them pass, nothing is shown.
        if (improvementProduct.IsImprovementFullyUpgraded)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint10"), Color.white);
        }
        else if (!improvementProduct.IsUpgradeRequirementSatisfied)
        {
            // The required improvement and its required level are passed to the hint's format in
            // that order.
            string message = Loc.GetFormatedTranslation(
                "Hints",
                "ImprovementRequiredHint",
                improvementProduct.RequiredImprovement,
                improvementProduct.RequiredImprovementLevel);
            Singleton<UIHintController>.Instance.ShowHint(message, Color.white);
        }
        else if (!this.Resources.CanCoverPrice(improvementProduct.Price))
        {
            // Passes a handler, unlike the resource tile, so accepting the dialog can go on to buy
            // the missing resource.
            PopupManager.ShowCannotCoverPriceDialog(this.Product.Price, this.ResourceBuyAcceptedHandler);
        }
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        Shop shop = GameContext.Game.Shop;
        // Looks up the shop product that sells the resource amount chosen in the dialog.
        ShopProduct product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);

        // The binding receives the resource product together with this view's Acquire as its
        // callback, and Execute runs it.
        var productAcquiringBinding = new ProductAcquiringBinding(product, this.Acquire);
        productAcquiringBinding.Execute();
    }

    private void OnSelected()
    {
        if (this.Selected != null)
        {
            this.Selected();
        }
    }

    private void SetupImprovementLevelLabel(RoomImprovementProduct product)
    {
        bool isFullyUpgraded = product.IsImprovementFullyUpgraded;
        this.levelLabel.gameObject.SetActive(!isFullyUpgraded);
        this.levelLabel.text = this.GetLevelLabel(product);
    }

    private void SetImprovementPicture(string pictureName)
    {
        SetPictureForSprite(this.improvementPicture, pictureName);
    }

    private string GetLevelLabel(RoomImprovementProduct product)
    {
        // Shows the next level, clamped to the max: level 2 of 5 shows 3 of 5, and level 5 of 5
        // stays at 5.
        int levelNumber = Mathf.Clamp(product.ImprovementLevel + 1, 0, product.ImprovementMaxLevel);
        return Loc.GetFormatedTranslation("PopupShop", "UpgradeLevel", levelNumber, product.ImprovementMaxLevel);
    }

	private void UpdateColor()
	{
        RoomImprovementProduct improvementProduct = (RoomImprovementProduct)this.Product;
		this.SetBackgroundColor(improvementProduct.ImprovementName);
	}

	private void SetUpgradeRequirementVisible(bool isVisible)
	{
		this.upgradeRequirementLabel.gameObject.SetActive(isVisible);

		// The requirement text is localized only when the line is shown.
		if (isVisible)
		{
			RoomImprovementProduct improvementProduct = (RoomImprovementProduct)this.Product;
			this.upgradeRequirementLabel.text = Loc.GetFormatedTranslation(
				"PopupShop",
				"ImprovementRequired",
				improvementProduct.RequiredImprovement, improvementProduct.RequiredImprovementLevel);
		}
	}

	private void SetBackgroundColor(RoomImprovementName improvementName)
	{
		// Rooms outside these four leave the previous background color in place.
		switch (improvementName.GetContainingRoom())
		{
			case RoomName.Gym:
				SetWidgetsColor(this.frontSideBackground, this.gymColor);
				break;
			case RoomName.HQ:
				SetWidgetsColor(this.frontSideBackground, this.hqColor);
				break;
			case RoomName.Hospital:
				SetWidgetsColor(this.frontSideBackground, this.hospitalColor);
				break;
			case RoomName.Warehouse:
				SetWidgetsColor(this.frontSideBackground, this.warehouseColor);
				break;
		}
	}

    private void FillUpgradeParameters(RoomImprovementProduct product)
    {
        var parameters = product.GetImprovementParameters();
        // The loop walks the serialized row views, not the parameters. Rows past the parameter
        // count are hidden, and parameters beyond the row count are not shown; for example, 4 rows
        // and 2 parameters show rows 0 and 1.
        for (int i = 0; i < this.improvementParameters.Length; i++)
        {
            bool parameterIsMissing = i >= parameters.Count;
            RoomImprovementParameterView improvementParameterView = this.improvementParameters[i];
            improvementParameterView.gameObject.SetActive(!parameterIsMissing);

            if (!parameterIsMissing)
            {
                RoomImprovementParameter parameter = parameters[i];
                this.FillUpgradeParameter(improvementParameterView, product, parameter);
            }
        }
    }

    private void FillUpgradeParameter(
        RoomImprovementParameterView improvementParameterView,
        RoomImprovementProduct product,
        RoomImprovementParameter parameter)
    {
        string parameterName = LocUtils.Room.GetImprovementParameterName(product.ImprovementName, parameter.Name);
        string currentValue = product.GetParameterValue(parameter);

        // Rows that are not fully upgraded show the gain as "+value" next to the current value,
        // while fully upgraded rows show only the current value.
        if (!product.IsImprovementFullyUpgraded)
        {
            string increaseValue = string.Format("+{0}", product.GetParameterIncreaseValue(parameter));
            // At level 0 this special improvement shows only the increase, without a current
            // value.
            if (product.ImprovementName == RoomImprovementName.HqPowersprayerSpecial && product.ImprovementLevel == 0)
            {
                improvementParameterView.Initialize(parameterName, increaseValue);
            }
            else
            {
                improvementParameterView.Initialize(parameterName, currentValue, increaseValue);
            }
        }
        else
        {
            improvementParameterView.Initialize(parameterName, currentValue);
        }
    }

	#endregion
}
