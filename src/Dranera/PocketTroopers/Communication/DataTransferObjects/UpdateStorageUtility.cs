namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    using System.Collections.Generic;

    /// <summary>
    /// Puts the missions that come with the player's progress into the game's summary storages.
    /// The server sends a kind's missions only when the client's version of them is out of date;
    /// without them the stored copy is current and is made ready to use as it is.
    /// </summary>
    public static class UpdateStorageUtility
    {
        public static void UpdateCampaignStorage(CampaignProgressDTO progress)
        {
            Update(Storages.CampaignSummaryStorage, progress.MissionsVersion, progress.Missions);
        }

        public static void UpdateFarmStorage(FarmProgressDTO progress)
        {
            Update(Storages.FarmSummaryStorage, progress.MissionsVersion, progress.Missions);
        }

        public static void UpdateBossesStorage(BossProgressDTO progress)
        {
            Update(Storages.BossesSummaryStorage, progress.MissionsVersion, progress.Missions);
        }

        public static void UpdateLaddersStorage(LadderProgressDTO progress)
        {
            Update(Storages.LadderSummaryStorage, progress.MissionsVersion, progress.Missions);
        }

        public static void UpdateVipCampainStorage(VipCampaignProgressDTO progress)
        {
            Update(Storages.VipCampaignSummaryStorage, progress.MissionsVersion, progress.Missions);
        }

        private static MissionStorageContainer Storages
        {
            get { return GameContext.Game.MissionStorageContainer; }
        }

        private static void Update<TMission, TEntity>(ConfigurationStorage<MissionsSource<TMission>, TEntity, long> storage, long version, List<TMission> missions)
            where TEntity : class
        {
            if (missions != null)
            {
                storage.StoreConfiguration(new MissionsSource<TMission>(version, missions));
            }
            else
            {
                storage.SetAsReadyToUse();
            }
        }
    }
}
