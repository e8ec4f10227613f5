using Dranera.PocketTroopers;

/// <summary>
/// The player's military base. Entering it loads the MilitaryBase scene, whose camera manager
/// reads the settings to choose the initial anchor and screen.
/// </summary>
public sealed class MilitaryBaseLocation : Location
{
    /// <summary>
    /// Null settings open the base at the command center with its default screen.
    /// </summary>
    public MilitaryBaseLocation(Game game, MilitaryBaseLocationSettings settings)
        : base(game)
    {
        Settings = settings ?? new MilitaryBaseLocationSettings(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    /// <summary>
    /// Gets the settings the base scene opens with.
    /// </summary>
    public MilitaryBaseLocationSettings Settings { get; private set; }
}
