/*
 * Description popup with an icon, caption and text; the experience variant also shows a soldier
 * level label.
 */
using System.Globalization;
using UnityEngine;

public sealed class PopupDescription : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private UILabel soldierLevelLabel;

    public void Setup(string name, string description, string iconName)
    {
        icon.SetSpritePicture(iconName);
        soldierLevelLabel.gameObject.SetActive(false);
        SetupContents(name, description);
    }

    public void SetupForExperience(string experienceName, string experienceDescription, string experienceIcon, int soldierLevel)
    {
        // Setup hides the level label, so it has to be filled and reactivated after this call.
        Setup(experienceName, experienceDescription, experienceIcon);
        soldierLevelLabel.text = soldierLevel.ToString(CultureInfo.InvariantCulture);
        soldierLevelLabel.gameObject.SetActive(true);
    }

    private void SetupContents(string header, string text)
    {
        icon.MakePixelPerfect();
        SetCaption(header);
        descriptionLabel.text = text;
        // Height is updated last, after the caption and text have been set, so it fits the new
        // content.
        PopupResizer.UpdatePopupHeight();
    }
}
