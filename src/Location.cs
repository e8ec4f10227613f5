using Dranera.PocketTroopers;

/// <summary>
/// A place of the game (the start screen, the military base, a battle...). Game.ChangeLocation
/// makes one location current: the old one gets OnExit, the new one OnEntering, and OnEntered
/// once its scene is loaded.
/// </summary>
public abstract class Location
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Location"/> class.
    /// </summary>
    /// <param name="game">The game the location belongs to.</param>
    protected Location(Game game)
    {
        AssertUtils.NotNull(game, "game");
        this.Game = game;
    }

    /// <summary>
    /// Gets the game the location belongs to.
    /// </summary>
    protected Game Game { get; private set; }

    /// <summary>
    /// Called when the location becomes current, before its scene is loaded.
    /// </summary>
    public virtual void OnEntering()
    {
    }

    /// <summary>
    /// Called when the scene of the location is loaded (or at once when no scene is loaded).
    /// </summary>
    public virtual void OnEntered()
    {
    }

    /// <summary>
    /// Called when another location replaces this one.
    /// </summary>
    public virtual void OnExit()
    {
    }
}
