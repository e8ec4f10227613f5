using Dranera.PocketTroopers.Common.Configuration;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to a registration.
    /// </summary>
    public class RegistrationResponseDTO
    {
        /// <summary>
        /// The new player.
        /// </summary>
        public PlayerDTO Player { get; set; }

        /// <summary>
        /// The game configuration; null when the client's copy is up to date.
        /// </summary>
        public ClientConfig Config { get; set; }
    }
}
