namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The service that shows the advertisements.
    /// </summary>
    public enum AdsProviderType
    {
        Fyber
    }
}
