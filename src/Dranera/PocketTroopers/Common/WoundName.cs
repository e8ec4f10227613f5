namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier's wound. None and Good mean that the soldier is not wounded.
    /// </summary>
    public enum WoundName
    {
        None = 0,
        Good = None,
        W0000 = 1
    }
}
