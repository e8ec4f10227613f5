namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The server's answer to a name check: whether the name is allowed, and the name as the
    /// server would store it.
    /// </summary>
    public sealed class ValidateNameResult
    {
        public bool IsValid { get; set; }

        public string ResultName { get; set; }
    }
}
