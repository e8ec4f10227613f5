/// <summary>
/// Adds today's free collection count to limited free chest data.
/// </summary>
public class DailyLimitedFreeChestProviderData : LimitedFreeChestProviderData
{
    public DailyLimitedFreeChestProviderData() { }

    public int FreeCollectedToday { get; set; }
}
