namespace Dranera.PocketTroopers.Models
{
    /// <summary>
    /// Tags (log groups) of the client's own subsystems.
    /// </summary>
    public static class ClientLogTags
    {
        public const string ANALYTIC_SYSTEM = "ANALYTIC_SYSTEM";
    }
}
