namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A taunt that can be played before a battle.
    /// </summary>
    public enum TauntName
    {
    }
}
