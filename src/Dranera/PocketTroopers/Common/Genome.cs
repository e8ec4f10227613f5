namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What a soldier looks like: face, hat and body colour.
    /// </summary>
    public sealed class Genome
    {
        public Genome()
        {
            this.FaceIdentity = new FaceIdentity();
        }

        /// <summary>
        /// The shift of the body colour.
        /// </summary>
        public double BodyColorOffset { get; set; }

        public int HatId { get; set; }

        public FaceIdentity FaceIdentity { get; set; }
    }
}
