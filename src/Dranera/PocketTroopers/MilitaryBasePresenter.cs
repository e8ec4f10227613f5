namespace Dranera.PocketTroopers
{
    /// <summary>
    /// Tells which parts of the military base's rooms the player's improvements show.
    /// </summary>
    public sealed class MilitaryBasePresenter : Singleton<MilitaryBasePresenter>
    {
        /// <summary>
        /// True when the part's improvement of the player's base has reached the part's level.
        /// </summary>
        public bool IsImprovementPartVisible(RoomImprovementPartIdentity part)
        {
            var improvement = GameContext.Game.Player.MilitaryBase.GetImprovement(part.ImprovementName);
            return improvement != null && improvement.Level >= part.Level;
        }
    }
}
