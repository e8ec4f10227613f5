/// <summary>
/// Holds a transaction identifier and receipt objects, both set only by its constructor.
/// </summary>
public class PurchaseReceipt
{
    public PurchaseReceipt(string id, object[] receiptData)
    {
        TransactionId = id;
        ReceiptData = receiptData;
    }

    public string TransactionId { get; private set; }

    public object[] ReceiptData { get; private set; }
}
