/*
 * Chest lookups: quality by id, provider discount, and product visibility for a campaign mission.
 */
using Dranera.PocketTroopers.Common;

public interface IChestConfiguration : IChestConfigurationBase
{
    ChestQuality GetChestQuality(string id);

    double GetChestDiscount(string chestProviderId);

    bool IsChestProductVisible(string chestProviderId, string campaignMissionId);
}
