namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The server's answer to a name check: whether the name may be used, and the name as the
    /// server would keep it.
    /// </summary>
    public sealed class ValidateNameResult
    {
        public bool IsValid { get; set; }

        public string ResultName { get; set; }
    }
}
