namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The state of a store transaction.
    /// </summary>
    public enum MarketTransactionState
    {
        RequestSent,
        Successful,
        Failed
    }
}
