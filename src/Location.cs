using Dranera.PocketTroopers;

/// <summary>
/// A state of the game that the player is in (unauthorized start, military base, battle). The
/// game enters one location at a time: OnExit is called on the old one, then OnEntering on the
/// new one, and OnEntered once its scene is loaded.
/// </summary>
public abstract class Location
{
    protected Location(Game game)
    {
        AssertUtils.NotNull(game, "game");
        Game = game;
    }

    /// <summary>
    /// Gets the game that owns this location.
    /// </summary>
    protected Game Game { get; private set; }

    /// <summary>
    /// Called when the game switches to this location, before its scene is loaded.
    /// </summary>
    public virtual void OnEntering()
    {
    }

    /// <summary>
    /// Called when this location's scene has been loaded.
    /// </summary>
    public virtual void OnEntered()
    {
    }

    /// <summary>
    /// Called when the game leaves this location for another one.
    /// </summary>
    public virtual void OnExit()
    {
    }
}
