namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A shop product that gives cash or skill points for its price. Amount is the skill points
    /// given, or for cash the part of the player's day income given; a content provider turns it
    /// into the content.
    /// </summary>
    public sealed class ResourceProduct
    {
        public string Id { get; set; }

        /// <summary>
        /// The localization key of the product's name.
        /// </summary>
        public string Name { get; set; }

        public ResourceType ResourceType { get; set; }

        public Money Price { get; set; }

        public double Amount { get; set; }

        /// <summary>
        /// What the product gives: Money for cash, an int for skill points.
        /// </summary>
        public object GetContent(IResourceProductContentProvider contentProvider)
        {
            return contentProvider.GetContent(this);
        }
    }
}
