/*
 * Builds shop REST operations. Each public method logs, formats a URL under the current game's
 * server URL, and returns a new operation object. That object is built with the shared web client
 * and the failure handler cast to its game-specific interface. Purchase confirmation puts receipt
 * data in a string dictionary and uses a single purchase endpoint.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ShopComponent : RestComponent, IShopComponent
{
	public ShopComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
		: base(webClient, operationsFailureHandler)
	{
	}

	private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
	{
		// Casts the base's handler back to the game-specific type that the constructor requires.
		get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
	}

	private Game Game
	{
		get { return GameContext.Game; }
	}

	public ConfirmTransactionOperation ConfirmInAppPurchase(object[] data)
	{
		// data must hold at least two strings: index 0 is the purchase data and index 1 the
		// signature. A shorter array throws IndexOutOfRangeException, and a non-string element
		// throws InvalidCastException.
		return ConfirmGoldPurchaseAndroid((string)data[0],(string)data[1]);
	}

	public IAsyncOperation<ResourceProductOperationEventArgs> BuyResourceProduct(string productId)
	{
		Logger.Log(string.Format("Create BUY RESOURCE PRODUCT with id {0} operation", productId));

		var urlMask = Game.ServerUrl + "/api/shop/buy/resource/product/{0}";
		var url = string.Format(urlMask, productId);

		return new BuyResourceProductOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	public IAsyncOperation<PlayerResourcesEventArgs> BuyResource(int amount, ResourceType resourceType)
	{
		Logger.Log(string.Format("Create BUY RESOURCE operation. Buy {0} of {1}.", amount, resourceType));

		var urlMask = Game.ServerUrl + "/api/shop/buy/resource/{0}/{1}";
		// The resource type goes in as its integer value before the amount, so buying 5 of a type
		// whose value is 2 gives .../buy/resource/2/5.
		var url = string.Format(urlMask, (int)resourceType, amount);

		return new BuyResourceOperation(WebClient, PocketTroopsOperationsFailureHandler, url);
	}

	private ConfirmTransactionOperation ConfirmGoldPurchaseIOS(string transactionReceipt)
	{
		var data = new Dictionary<string, string>{{ Constants.PurchaseRequestKeyReceiptData, transactionReceipt}};
		Logger.Log(string.Format("Create a network operation for CONFIRM TRANSACTION with properties {0}",
			data[Constants.PurchaseRequestKeyReceiptData]));

		var url = Game.ServerUrl + "/api/shop/purchase"; // one URL for iOS & Android

		return new ConfirmTransactionOperation(WebClient, PocketTroopsOperationsFailureHandler, data, url);
	}
	
	private ConfirmTransactionOperation ConfirmGoldPurchaseAndroid(string purchaseData, string signature) {
		// Both values share one dictionary under the receipt and signature keys from Constants;
		// only the receipt data is written to the log.
		var data = new Dictionary<string, string> {
            {Constants.PurchaseRequestKeyReceiptData, purchaseData},
			{Constants.PurchaseRequestKeySignature, signature}
        };
		Logger.Log(string.Format("Create a network operation for CONFIRM TRANSACTION with properties {0}",
			data[Constants.PurchaseRequestKeyReceiptData]));

		var url = Game.ServerUrl + "/api/shop/purchase"; // one URL for iOS & Android

		return new ConfirmTransactionOperation(WebClient, PocketTroopsOperationsFailureHandler, data, url);
	}
}
