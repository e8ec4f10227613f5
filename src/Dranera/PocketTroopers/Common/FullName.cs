namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier's first and last name.
    /// </summary>
    public sealed class FullName
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// The first and the last name, separated by a space.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", this.FirstName, this.LastName);
        }
    }
}
