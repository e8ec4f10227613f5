namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The outcome of a battle for the player. Win and Victory name one result, and so do Lose, Defeat
    /// and TotalDefeat.
    /// </summary>
    public enum BattleResult
    {
        Win = 1,
        Victory = Win,
        Draw = 2,
        Lose = 3,
        Defeat = Lose,
        TotalDefeat = Lose,
        PartialDefeat = 4,
        Left = 5,
        Surrender = 6
    }
}
