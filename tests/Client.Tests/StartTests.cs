using Dranera.PocketTroopers;
using Xunit;

// The engine stand-in, the client's singletons and the server clock are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start chain against the game server's stand-in: a device registers, then a new start logs it in
/// and the game enters the military base.
/// </summary>
[Collection("Game")]
public class StartTests
{
    [Fact]
    public void RegisteredDeviceLogsInAndEntersTheMilitaryBase()
    {
        using (var session = new GameSession())
        {
            Assert.Single(session.Server.State.Accounts);
            Assert.IsType<MilitaryBaseLocation>(session.Game.CurrentLocation);
            Assert.Equal(GameSession.ArmyName, session.Player.Name.Value);
        }
    }
}
