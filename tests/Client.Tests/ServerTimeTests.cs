/*
 * Checks the server clock offset against a 10 s lead and a 2 s round trip: the offset comes out at
 * 8 s, so 60 s of server time reads as about 68 s on the client and back.
 */
using System;
using Dranera.PocketTroopers;
using Xunit;

public class ServerTimeTests
{
    [Fact]
    public void RemainingTimesFollowTheServerClockLessTheRoundTrip()
    {
        ServerTime.UpdateServerDeltaTime(DateTime.UtcNow.AddSeconds(10), TimeSpan.FromSeconds(2));

        var client = ServerTime.GetClientRemainingTime(TimeSpan.FromSeconds(60));

        Assert.InRange(client.TotalSeconds, 67.5, 68.5);
        Assert.InRange(ServerTime.GetServerRemainingTime(client).TotalSeconds, 59.99, 60.01);
        Assert.InRange((ServerTime.UtcNow - DateTime.UtcNow).TotalSeconds, 7.5, 8.5);
    }
}
