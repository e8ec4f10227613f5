namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What a soldier is busy with. Healthy and Normal name one status.
    /// </summary>
    public enum SoldierStatus
    {
        Normal = 0,
        Healthy = Normal,
        Training = 1,
        Healing = 2
    }
}
