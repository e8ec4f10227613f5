/*
 * Resource shop view that can scroll to the product for a player resource type. When it is shown
 * before the shop's purchases are initialized, a coroutine shows the progress HUD, polls every
 * frame until the flag is set, then hides the HUD.
 */
using System.Collections;
using Dranera.PocketTroopers;

public sealed class ResourcesShopView : ShopView
{
    public void ScrollTo(PlayerResourceType resourceType)
    {
        ShopProductView productViewToScrollTo = GetProductViewToScrollTo(resourceType);

        ScrollTo(productViewToScrollTo);
    }

    protected override void OnShow()
    {
        if(!Shop.ArePurchasesInitialized)
        {
            StartCoroutine(WaitPurchasesInitialization());
        }
    }

    private IEnumerator WaitPurchasesInitialization()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        while(!Shop.ArePurchasesInitialized)
        {
            yield return null;
        }
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// The first match in ProductViews order wins. For Gold, a multiplier product always matches,
    /// and once gold was purchased, in-app and advertisement products match too. If gold was
    /// purchased and an in-app product comes before a multiplier, the in-app product is returned.
    /// Other types match the first PlayerResourceProduct whose Resource is equal. With no match the
    /// method returns null, and ScrollTo receives that null.
    /// </summary>
    private ShopProductView GetProductViewToScrollTo(PlayerResourceType resourceType)
    {
        foreach (ShopProductView productView in ProductViews)
        {
            if (resourceType == PlayerResourceType.Gold)
            {
                if (productView.Product is MultiplierProduct)
                {
                    return productView;
                }
                if (Shop.WasGoldPurchased && productView.Product is InAppPurchaseProduct)
                {
                    return productView;
                }
                if (Shop.WasGoldPurchased && productView.Product is AdvertisementProduct)
                {
                    return productView;
                }
            }
            else
            {
                var playerResourceProduct = productView.Product as PlayerResourceProduct;
                if (playerResourceProduct != null && resourceType == playerResourceProduct.Resource)
                {
                    return productView;
                }
            }
        }
        return null;
    }
}
