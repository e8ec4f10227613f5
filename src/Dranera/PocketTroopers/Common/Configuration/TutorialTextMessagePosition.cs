namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Where the dog that tells a tutorial message stands.
    /// </summary>
    public enum TutorialTextMessagePosition
    {
        DogLeft,
        DogRight
    }
}
