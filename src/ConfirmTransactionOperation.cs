/*
 * Posts the properties of an in-app purchase for confirmation. On success, it turns the reply into
 * PurchaseConfirmedEventArgs with purchase count and total, balance, skill points, gold
 * multiplier, inventory and starter pack state. Two API error codes are diverted to their own
 * events instead of the base error handling, and all other errors go to the base class. Only
 * subscribers to those two events are told of those outcomes.
 */
using System;
using System.Collections.Generic;

using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public sealed class ConfirmTransactionOperation : AuthorizedOperation<PurchaseConfirmedEventArgs>
{
    /// <summary>
    /// The field holds the caller's dictionary by reference and is read each time Body is built, so
    /// changes made to it after construction reach the request.
    /// </summary>
    private readonly IDictionary<string, string> purchaseProperties;

    public ConfirmTransactionOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        IDictionary<string, string> purchaseProperties,
        string url)
        : base(webClient, operationsFailureHandler, url)
    {
        this.purchaseProperties = purchaseProperties;
        RestRequestType = RequestType.Post;
    }

    public event Action InvalidPaymentReceiptError;

    public event Action PaymentTransactionExistsError;

    /// <summary>
    /// A new PurchaseRequestDTO is built and serialized on every read of Body.
    /// </summary>
    public override string Body => Serializer.Serialize(new PurchaseRequestDTO() { PurchaseProperties = purchaseProperties });

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<IAPPurchaseDTO>);
    }

    protected override PurchaseConfirmedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<IAPPurchaseDTO>)responseOk;
        IAPPurchaseDTO inAppPurchaseUpdate = response.Content;

        Logger.Log($"Process CONFIRM TRANSACTION operation response. ", "NETWORKING");

        InventoryData inventory = EntitiesDtoMapper.ToEntity(inAppPurchaseUpdate.Inventory);
        PurchaseConfirmedEventArgs args = new PurchaseConfirmedEventArgs(
            inAppPurchaseUpdate.IAPCount,
            inAppPurchaseUpdate.IAPTotalUSD,
            inAppPurchaseUpdate.Balance,
            inAppPurchaseUpdate.SkillPoints,
            inAppPurchaseUpdate.GoldMultiplier,
            inventory,
            inAppPurchaseUpdate.PromotedPacks.IsStarterPackPurchased);
        return args;
    }

    /// <summary>
    /// A matched code raises only its own event; base.ProcessApiError is not called for it.
    /// </summary>
    protected override void ProcessApiError(ResponseError responseError)
    {
        switch (responseError.Code)
        {
            case ApiErrorCode.InvalidPaymentReceipt:
                OnInvalidPaymentReceiptError();
                break;
            case ApiErrorCode.PaymentTransactionExists:
                OnPaymentTransactionExistsError();
                break;
            default:
                base.ProcessApiError(responseError);
                break;
        }
    }

    private void OnInvalidPaymentReceiptError()
    {
        // The event is raised only if someone has subscribed; with no subscriber, the error goes
        // unreported.
        var handler = InvalidPaymentReceiptError;
        handler?.Invoke();
    }

    private void OnPaymentTransactionExistsError()
    {
        var handler = PaymentTransactionExistsError;
        handler?.Invoke();
    }
}
