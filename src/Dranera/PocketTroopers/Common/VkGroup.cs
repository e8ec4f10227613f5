namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A VK group that the game invites the player to join.
    /// </summary>
    public enum VkGroup
    {
        OfficialPocketTroopsGroup
    }
}
