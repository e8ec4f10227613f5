/*
 * Shop requests: confirm an in-app purchase from an object array, buy a resource product by id, or
 * buy an amount of a resource type.
 */
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common;

public interface IShopComponent
{
    ConfirmTransactionOperation ConfirmInAppPurchase(object[] data);

    IAsyncOperation<ResourceProductOperationEventArgs> BuyResourceProduct(string productId);

    IAsyncOperation<PlayerResourcesEventArgs> BuyResource(int amount, ResourceType resourceType);
}
