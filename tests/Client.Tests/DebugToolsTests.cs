using System.Reflection;
using Start;
using Xunit;

/// <summary>The first commit's own test behaviours (JOBS.md §29.3) that run on the stand-ins, from the program's start.</summary>
[Collection("Game")]
public class DebugToolsTests
{
    [Fact]
    public void TheGooglePlayTesterLogsTheTestUserInAndOut()
    {
        using (var session = new GameSession())
        {
            var tester = SceneObjects.Create<GPGSTester>();
            session.RunUntil(() => false, 0.1f);
            var network = (GooglePlaySocialNetwork)typeof(GPGSTester).GetField("network", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tester);

            tester.Login();

            Assert.True(session.RunUntil(() => network.IsLoggedIn));
            tester.Logout();
            Assert.False(network.IsLoggedIn);
        }
    }
}
