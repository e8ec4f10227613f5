namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The discount of a chest provider and the campaign mission from which it is shown.
    /// </summary>
    public sealed class ChestProviderPresentationConfig
    {
        public string ProviderId { get; set; }

        public double DiscountValuePercent { get; set; }

        public string VisibleFromCampaignMissionId { get; set; }
    }
}
