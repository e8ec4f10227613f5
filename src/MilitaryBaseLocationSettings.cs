using System;

/// <summary>
/// Tells the military base scene where to put the camera on entering and which menu screen to
/// show first. With no screen type the anchor's default screen is shown.
/// </summary>
public sealed class MilitaryBaseLocationSettings
{
    public MilitaryBaseLocationSettings(MilitaryBaseCameraAnchorId militaryBaseCameraAnchorId, Type initialMenuScreenType = null)
    {
        MilitaryBaseCameraAnchorId = militaryBaseCameraAnchorId;
        InitialMenuScreenType = initialMenuScreenType;
    }

    /// <summary>
    /// Gets the camera anchor that the base opens at.
    /// </summary>
    public MilitaryBaseCameraAnchorId MilitaryBaseCameraAnchorId { get; private set; }

    /// <summary>
    /// Gets the type of the menu screen to show first, or null for the anchor's default screen.
    /// </summary>
    public Type InitialMenuScreenType { get; private set; }
}
