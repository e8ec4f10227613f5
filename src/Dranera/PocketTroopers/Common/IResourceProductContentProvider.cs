namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Works out what a resource product gives.
    /// </summary>
    public interface IResourceProductContentProvider
    {
        /// <summary>
        /// Money for a cash product, an int for a skill points product.
        /// </summary>
        object GetContent(ResourceProduct product);
    }
}
