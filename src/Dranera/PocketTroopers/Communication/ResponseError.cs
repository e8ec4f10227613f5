namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// The error that the game server answers with when it refuses a request (HTTP 409) or fails (HTTP 500).
    /// </summary>
    public class ResponseError
    {
        /// <summary>
        /// What went wrong.
        /// </summary>
        public ApiErrorCode Code { get; set; }

        /// <summary>
        /// The server's description of the error.
        /// </summary>
        public string Message { get; set; }
    }
}
