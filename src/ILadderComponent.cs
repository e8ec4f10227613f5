/*
 * Starts a ladder mission by id and fetches that ladder's leaderboard.
 */
using Dranera.Unity.Common.Core;

public interface ILadderComponent : IMissionComponent
{
    InitiateLadderMissionOperation InitiateMission(string ladderId);

    IAsyncOperation<LadderLeaderboardReceivedEventArgs> GetLeaderboard(string ladderId);
}
