namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier's wound. None, Good and W0000 (the wound code 0, which a completed healing leaves)
    /// mean that the soldier is not wounded; the server names real wounds by their other codes.
    /// </summary>
    public enum WoundName
    {
        None = 0,
        Good = None,
        W0000 = None
    }
}
