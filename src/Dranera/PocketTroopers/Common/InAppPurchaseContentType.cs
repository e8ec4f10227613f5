namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What an in-app purchase gives. Currency and Gold name one content type.
    /// </summary>
    public enum InAppPurchaseContentType
    {
        Gold = 1,
        Currency = Gold,
        Multiplier = 2,
        StarterPack = 3,
        OfficerPack = 4
    }
}
