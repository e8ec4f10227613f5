/*
 * Shows a soldier's name and class icon, with a name color and background chosen by class. Show
 * takes an identity, keeps its class, and applies the icon, color, name and background in that
 * order. The info button then opens the description for the stored class.
 */
using System;
using System.Runtime.CompilerServices;

using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;

using UnityEngine;

public sealed class SoldierIdentityInfoView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label showing soldier's name.")]
    private UILabel soldierInfoLabel;

    [SerializeField]
    [Tooltip("Sprite visualizing the soldier's class.")]
    private UISprite soldierClassIcon;

    [SerializeField]
    [Tooltip("Button showing soldier's class info.")]
    private UITransparentEventButton soldierClassInfoButton;

    [SerializeField]
    [Tooltip("Background of this view.")]
    private UISprite backgroundSprite;

    /// <summary>
    /// Holds the class from the last Show call; until Show runs, it holds the enum's default value.
    /// </summary>
    private SoldierClass soldierClass;

    private void Awake()
    {
        // It is subscribed in Awake, so a click before any Show reports that default class.
        soldierClassInfoButton.Click += SoldierClassInfoButton_Click;
    }

    public void Show(ISoldierIdentityContainer soldierIdentity)
    {
        soldierClass = soldierIdentity.Class;

        SetupClassInfo(soldierClass);

        SetNameColor(soldierClass);

        SetSoldierName(soldierIdentity.FullName);

        SetupCustomBackground(soldierIdentity.Class);
    }

    private void SetupClassInfo(SoldierClass soldierClass)
    {
        // The info button is visible only for classes with an icon, but the icon sprite is set
        // either way.
        soldierClassInfoButton.gameObject.SetActive(soldierClass.HasIcon());
        soldierClassIcon.SetSpritePicture(soldierClass.GetIconName());
    }

    private void SetSoldierName(FullName fullSoldierName)
    {
        soldierInfoLabel.text = fullSoldierName.ToString();
    }

    private void SetNameColor(SoldierClass soldierClass)
    {
        Color color;
        Color effectColor;
        // Every regular class and its level variants share one color, and Legendary gets its own;
        // both use a black effect color.
        switch (soldierClass)
        {
            case SoldierClass.AssaultClass:
            case SoldierClass.CollectorClass:
            case SoldierClass.DemolitionClass:
            case SoldierClass.DocClass:
            case SoldierClass.GunnerClass:
            case SoldierClass.MarksmenClass:
            case SoldierClass.SappersClass:
            case SoldierClass.AssaultClassLevel1:
            case SoldierClass.AssaultClassLevel2:
            case SoldierClass.AssaultClassLevel3:
            case SoldierClass.CollectorClassLevel1:
            case SoldierClass.CollectorClassLevel2:
            case SoldierClass.CollectorClassLevel3:
            case SoldierClass.DemolitionClassLevel1:
            case SoldierClass.DemolitionClassLevel2:
            case SoldierClass.DemolitionClassLevel3:
            case SoldierClass.DocClassLevel1:
            case SoldierClass.DocClassLevel2:
            case SoldierClass.DocClassLevel3:
            case SoldierClass.GunnerClassLevel1:
            case SoldierClass.GunnerClassLevel2:
            case SoldierClass.GunnerClassLevel3:
            case SoldierClass.MarksmenClassLevel1:
            case SoldierClass.MarksmenClassLevel2:
            case SoldierClass.MarksmenClassLevel3:
            case SoldierClass.NewRecruitClass:
            case SoldierClass.NewRecruitClassLevel1:
            case SoldierClass.NewRecruitClassLevel2:
                color = Constants.Colors.YELLOW;
                effectColor = Color.black;
                break;
            case SoldierClass.Legendary:
                color = Constants.Colors.SOLDIER_NAME_LEGENDARY;
                effectColor = Color.black;
                break;
            default:
                // Any other SoldierClass value throws here, after SetupClassInfo has run but
                // before the name and background are set, so a new class member needs a case in
                // this switch.
                throw new ArgumentOutOfRangeException("soldierClass", soldierClass, null);
        }

        soldierInfoLabel.color = color;
        soldierInfoLabel.effectColor = effectColor;
    }

    private void SetupCustomBackground(SoldierClass soldierClass)
    {
        var isLegendarySoldier = soldierClass.IsLegendarySoldier();
        // Legendary soldiers get a separate name background, and every other class uses the plain
        // one.
        var spriteName = isLegendarySoldier ? "LegendaryScreenNameBack" : "ScreenNameBack";
        backgroundSprite.spriteName = spriteName;
    }

    private void SoldierClassInfoButton_Click()
    {
        PopupManager.ShowSoldierClassDescription(soldierClass);
    }
}
