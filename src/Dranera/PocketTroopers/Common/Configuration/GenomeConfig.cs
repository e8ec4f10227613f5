namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The looks of new soldiers. The server makes every genome, so the client reads nothing from
    /// it.
    /// </summary>
    public sealed class GenomeConfig
    {
    }
}
