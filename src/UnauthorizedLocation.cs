using Dranera.PocketTroopers;
using Tutorial;

/// <summary>
/// The location of a player who is not logged in yet: the start and registration scenes and the
/// opening story. It is left for the military base once the player is logged in.
/// </summary>
public sealed class UnauthorizedLocation : Location
{
    public UnauthorizedLocation(Game game)
        : base(game)
    {
    }

    /// <summary>
    /// Opens the military base at the command center with its default screen.
    /// </summary>
    public void EnterMilitaryBase()
    {
        var settings = new MilitaryBaseLocationSettings(MilitaryBaseCameraAnchorId.CommandCenter);
        Game.ChangeLocation(new MilitaryBaseLocation(Game, settings), Scene.MilitaryBase);
    }

    /// <summary>
    /// Loads the registration scene; the player stays in this location until registered.
    /// </summary>
    public void EnterRegistration()
    {
        Game.LoadScene(Scene.Registration);
    }

    /// <summary>
    /// Starts the opening story chapter, which plays the opening cutscene and the first offline
    /// battles before the registration.
    /// </summary>
    public void EnterStory()
    {
        PersistentGenericSingleton<StoryManager>.Instance.ShowGameOpening();
    }
}
