using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// View of an icon describing a benefit of a shop product.
/// </summary>
public class BenefitIconView : MonoBehaviour
{
    /// <summary>
    /// Sprite describes of benefit of a shop product.
    /// </summary>
    [SerializeField]
    [Tooltip("Picture describing the benefit.")]
    private UISprite benefitPicture;

    /// <summary>
    /// Skill view which describes the skill given by a shop product.
    /// </summary>
    [SerializeField]
    private SkillView unknownSkillPrefab;

    private GameObject skillGameObject;
    private SkillView skillView;

    private UIWidget widget;

    private Vector2 skillIconSize;

    private bool initializaed;

    /// <summary>
    /// Sets benefit icon.
    /// </summary>
    /// <param name="benefitIcon">Source for showing icon.</param>
    public void SetBenefitIcon(BenefitIcon benefitIcon)
    {
        // Lazy set-up on the first call. The skill prefab is instantiated only once and then
        // reused.
        if (!this.initializaed)
        {
            this.Initialize();
        }

        switch (benefitIcon.BenefitIconType)
        {
            case BenefitIconType.Sprite:
                this.benefitPicture.gameObject.SetActive(true);
                this.skillGameObject.SetActive(false);
                // The cast relies on the tag matching the subclass; a mismatch throws
                // InvalidCastException.
                var sprite = (SpriteBenefitIcon)benefitIcon;
                NGUIExtensions.SetSpritePicture(this.benefitPicture, sprite.SpriteName);
                var sizeOfSprite = this.benefitPicture.localSize;
                // The widget takes the sprite's size after the picture is set, so layout follows
                // each sprite.
                this.widget.SetDimensions((int)sizeOfSprite.x, (int)sizeOfSprite.y);
                break;
            case BenefitIconType.Skill:
                var skill = (SkillBenefitIcon)benefitIcon;
                this.skillView.InitializeUnknown(skill.SkillRarity);
                this.benefitPicture.gameObject.SetActive(false);
                this.skillGameObject.SetActive(true);
                // Uses the prefab size captured in Initialize, before any resize of this widget.
                this.widget.SetDimensions((int)this.skillIconSize.x, (int)this.skillIconSize.y);
                break;
        }
    }

    private void Initialize()
    {
        this.initializaed = true;
        this.skillGameObject = NGUITools.AddChild(this.gameObject, unknownSkillPrefab.gameObject);
        this.skillView = this.skillGameObject.GetComponent<SkillView>();
        var skillIconSize = this.skillGameObject.GetComponent<UIWidget>();
        // Captured right after instantiation so later SetDimensions calls on this widget cannot
        // affect it.
        this.skillIconSize = skillIconSize.localSize;
        this.widget = this.GetComponent<UIWidget>();
    }
}
