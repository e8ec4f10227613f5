namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A provider that gives a limited number of free chests a day.
    /// </summary>
    public class DailyLimitedFreeChestProviderDTO : LimitedFreeChestProviderDTO
    {
        /// <summary>
        /// The number of free chests collected today.
        /// </summary>
        public int FreeCollectedToday { get; set; }
    }
}
