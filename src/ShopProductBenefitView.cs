using UnityEngine;

/// <summary>
/// View of a <see cref="ShopProductBenefit">SkillRarity</see>.
/// </summary>
public class ShopProductBenefitView : MonoBehaviour
{
    /// <summary>
    /// Background sprite for the benefit view.
    /// </summary>
    [SerializeField]
    [Tooltip("Background sprite of the view.")]
    private UISprite backgroundSprite;

    /// <summary>
    /// Label showing the short-hand of the shop product benefit.
    /// </summary>
    [Tooltip("Label showing the short-hand of the shop product benefit.")]
    [SerializeField]
    private UILabel benefitNameLabel;

    /// <summary>
    /// Label showing the description of the shop product benefit.
    /// </summary>
    [Tooltip("Label showing the description of the shop product benefit, when player has compensation for acquiring of a shop product.")]
    [SerializeField]
    private UILabel benefitDescriptionWithCompensation;

    /// <summary>
    /// Label showing the description of the shop product benefit.
    /// </summary>
    [Tooltip("Label showing the description of the shop product benefit, when player doesn't have any compensation for acquiring of a shop product.")]
    [SerializeField]
    private UILabel benefitDescriptionNoCompensation;

    /// <summary>
    /// Icon view for benefit.
    /// </summary>
    [SerializeField]
    [Tooltip("Icon view of describing the benefit.")]
    private BenefitIconView benefitIconView;

    /// <summary>
    /// Picture showing a beneficial resource reaffecting player's compensation for acquiring of a shop product.
    /// </summary>
    [SerializeField]
    [Tooltip("Picture describing resource of compensation for acquiring of a shop product.")]
    private UISprite compensationResourcePicture;

    /// <summary>
    /// Label showing amount of player's compensation for acquiring of a shop product.
    /// </summary>
    [Tooltip("Label showing the amount of compensation for acquiring of a shop product.")]
    [SerializeField]
    private UILabel compensationAmountLabel;

    /// <summary>
    /// This scale is applied to the picture (sprite) of the compensation resource.
    /// </summary>
    [SerializeField]
    [Tooltip("Scale of the picture describing resource of compensation for acquiring of a shop product.")]
    private float compensationResourcePictureScale = .8f;

    /// <summary>
    /// Sets up internals of a view to reflect a shop product benefit.
    /// </summary>
    /// <param name="benefit">The shop product benefit.</param>
    /// <param name="backgroundColor">Color of the benefit backgroundock.</param>
    public void Setup(ShopProductBenefit benefit, Color backgroundColor)
    {
        // Reusable. Every element is set or hidden on each call, so nothing carries over from an
        // earlier benefit.
        this.benefitNameLabel.text = benefit.Name;
        this.backgroundSprite.color = backgroundColor;

        this.benefitIconView.SetBenefitIcon(benefit.BenefitIcon);

        // Zero or negative amounts both count as no compensation.
        var hasCompensation = benefit.CompensationAmount > 0;
        this.ShowDescription(benefit.Description, hasCompensation);
        if (hasCompensation)
        {
            this.ShowCompensation(benefit);
        }
        else
        {
            this.HideCompensation();
        }
    }

    private void ShowDescription(string benefitDescription, bool hasCompensation)
    {
        // Only one of the two description labels is active, picked by whether compensation is
        // shown.
        this.benefitDescriptionNoCompensation.gameObject.SetActive(!hasCompensation);
        this.benefitDescriptionWithCompensation.gameObject.SetActive(hasCompensation);

        // Both labels always get the text, so switching modes never shows a stale description.
        this.benefitDescriptionWithCompensation.text = benefitDescription;
        this.benefitDescriptionNoCompensation.text = benefitDescription;
    }

    private void ShowCompensation(ShopProductBenefit benefit)
    {
        this.compensationResourcePicture.gameObject.SetActive(true);
        this.compensationAmountLabel.gameObject.SetActive(true);

        // The picture is set before scaling, so the scale applies to the new sprite.
        var compensationSpriteName = EnumsExtension.GetSpriteName(benefit.CompensationResource);
        NGUIExtensions.SetSpritePicture(this.compensationResourcePicture, compensationSpriteName);
        NGUIExtensions.SetWidgetScale(this.compensationResourcePicture, this.compensationResourcePictureScale);

        // For example, an amount of 25 shows as "+25".
        this.compensationAmountLabel.text = "+" + benefit.CompensationAmount;
    }

    private void HideCompensation()
    {
        // Hidden rather than cleared, so the next call showing compensation overwrites the old
        // values.
        this.compensationResourcePicture.gameObject.SetActive(false);
        this.compensationAmountLabel.gameObject.SetActive(false);
    }
}
