namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// A side of a battle. The player's side is the Attacker.
    /// </summary>
    public enum Camp
    {
        Attacker = 0,
        Enemy = 1,
        Player = Attacker
    }
}
