/*
 * Shop configuration lookups: in-app purchases by id, resource products and their amounts, and the
 * cash value of a gold amount.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public interface IShopConfiguration
{
    bool IsPurchaseExists(string purchaseId);

    InAppPurchase GetPurchase(string purchaseId);

    string[] GetPurchasesIds();

    ResourceProduct GetResourceProduct(string productId);

    int GetProductResourceAmount(ResourceProduct resourceProduct);

    int GetGoldInCash(int goldAmount);

    IList<ResourceProduct> GetShopResourceProducts();
}
