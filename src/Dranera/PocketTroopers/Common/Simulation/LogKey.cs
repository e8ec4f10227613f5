namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// A parameter of a battle log action or damage effect.
    /// </summary>
    public enum LogKey
    {
        /// <summary>
        /// The id of the soldier the action is aimed at.
        /// </summary>
        TargetId,

        /// <summary>
        /// The camp of the soldier the action is aimed at.
        /// </summary>
        TargetCamp,

        /// <summary>
        /// The column of the target cell.
        /// </summary>
        PositionX,

        /// <summary>
        /// The row of the target cell.
        /// </summary>
        PositionY,

        /// <summary>
        /// The amount of health, armor or bonus the action gives.
        /// </summary>
        Amount,

        /// <summary>
        /// The base parameter a bonus raises.
        /// </summary>
        Parameter
    }
}
