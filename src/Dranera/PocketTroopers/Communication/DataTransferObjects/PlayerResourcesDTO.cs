using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's balance and skill points as the server holds them after an operation.
    /// </summary>
    public class PlayerResourcesDTO
    {
        /// <summary>
        /// The player's money after the operation.
        /// </summary>
        public Money Balance { get; set; }

        /// <summary>
        /// The player's skill points after the operation.
        /// </summary>
        public int SkillPoints { get; set; }
    }
}
