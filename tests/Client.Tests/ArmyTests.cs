using System.Linq;
using Xunit;

/// <summary>Jobs of the army and its soldiers (JOBS.md §2, §3, §4), from the program's start.</summary>
[Collection("Game")]
public class ArmyTests
{
    [Fact]
    public void PuttingASoldierIntoTheSquadReachesTheServer()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            Assert.Equal(SoldierState.NotBusy, soldier.State);

            soldier.SendChangeFighterStatusRequest(true);

            Assert.Equal(SoldierState.Fighter, soldier.State);
            Assert.True(session.RunUntil(() => session.Account.Player.Army.Soldiers[0].IsFighter));
        }
    }
}
