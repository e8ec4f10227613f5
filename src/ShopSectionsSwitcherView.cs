/*
 * Coordinates a fixed set of shop sections. In Awake it listens to each section's Selected event
 * and answers it by switching to that product type. Switching shows every section whose type
 * matches and hides every other section. The availability and view lookups return the first
 * section whose type matches, and throw if no section does.
 */
using System;
using UnityEngine;

/// <summary>
/// View is responsible for switching different sections of shop.
/// </summary>
public sealed class ShopSectionsSwitcherView : MonoBehaviour
{
    [SerializeField, Tooltip("Array of all objects, managing concrete sho9p section.")]
    private ShopSection[] shopSections;

    private void Awake()
    {
        foreach (var shopSection in shopSections)
        {
            // Selecting a tab routes through ShopSection_Selected back into SwitchSection, so the
            // selection state is changed only here.
            shopSection.Selected += ShopSection_Selected;
        }
    }

    public void SetSectionAvailable(ShopProductType productType, ShopSectionAvailabilityState availabilityState)
    {
        var shopSection = GetShopSection(productType);
        shopSection.SetSectionState(availabilityState);
    }

    public void SwitchSection(ShopProductType productType)
    {
        foreach (var section in shopSections)
        {
            if (section.ShopProductType == productType)
            {
                // ShowSection is called even on an already active section, and it handles that
                // case by only refreshing its marks.
                section.ShowSection();
            }
            else
            {
                section.HideSection();
            }
        }
    }

    public void CloseSections()
    {
        foreach (var section in shopSections)
        {
            section.HideSection();
        }
    }

    public ShopView GetShopView(ShopProductType productType)
    {
        var shopSection = GetShopSection(productType);
        return shopSection.View;
    }

    private ShopSection GetShopSection(ShopProductType productType)
    {
        foreach (var shopSection in shopSections)
        {
            if (shopSection.ShopProductType == productType)
            {
                return shopSection;
            }
        }

        // For example, calling SetSectionAvailable or GetShopView for a type with no configured
        // section ends here with an ArgumentException.
        throw new ArgumentException(
            string.Format("There is no shop section, corresponding to the product of type {0}", productType));
    }

    private void ShopSection_Selected(ShopProductType productType)
    {
        SwitchSection(productType);
    }
}
