namespace AssetBundles
{
    /// <summary>
    /// The texture resolution a bundle was built for.
    /// </summary>
    public enum TexturesDefinition
    {
        Standard,
        High
    }
}
