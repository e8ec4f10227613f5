namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A starter pack, shown from a campaign mission on.
    /// </summary>
    public sealed class StarterPackPresentationConfig : InAppPurchasePresentationConfig
    {
        public string VisibleFromCampaignMissionId { get; set; }
    }
}
