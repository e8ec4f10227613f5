/// <summary>
/// Wraps a product id and receipt data in a PurchaseReceipt, whose TransactionId is that product
/// id.
/// </summary>
public class PurchaseTransactionStartedEventArgs
{
    public PurchaseTransactionStartedEventArgs(string purchaseId, object[] receiptData)
    {
        Receipt = new PurchaseReceipt(purchaseId, receiptData);
    }

    public PurchaseReceipt Receipt { get; private set; }
}
