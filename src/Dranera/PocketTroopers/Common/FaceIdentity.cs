namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What a soldier's face looks like.
    /// </summary>
    public sealed class FaceIdentity
    {
        public Race Race { get; set; }
    }
}
