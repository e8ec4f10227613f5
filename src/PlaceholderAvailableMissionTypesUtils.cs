/// <summary>
/// Extension methods on <see cref="PlaceholderAvailableMissionTypes"/>.
/// </summary>
public static class PlaceholderAvailableMissionTypesUtils
{
    /// <summary>
    /// True when every flag of <paramref name="flags"/> is set in <paramref name="value"/>.
    /// </summary>
    public static bool IsAllFlagsSet(this PlaceholderAvailableMissionTypes value, PlaceholderAvailableMissionTypes flags)
    {
        return (value & flags) == flags;
    }
}
