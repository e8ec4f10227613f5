namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The race of a soldier's face; its name picks the face and scar textures.
    /// </summary>
    public enum Race
    {
        Caucasian,
        African,
        Asian
    }
}
