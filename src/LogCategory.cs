/// <summary>
/// Category of a message logged by the resource loaders and the UI; each category is logged under
/// the tag of its name.
/// </summary>
public enum LogCategory
{
    UNGROUPED,
    UI,
    ASSET_BUNDLES
}
