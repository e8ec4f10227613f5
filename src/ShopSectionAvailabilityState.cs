/// <summary>
/// How a section of the shop is offered.
/// </summary>
public enum ShopSectionAvailabilityState
{
    /// <summary>
    /// Shown and open.
    /// </summary>
    Available,

    /// <summary>
    /// Shown but locked.
    /// </summary>
    Unavailable,

    /// <summary>
    /// Not shown.
    /// </summary>
    Hidden
}
