/*
 * Battle history requests: fetch reports, replay a battle, collect its defense reward, look up an
 * opponent, and start revenge, each keyed by battle or opponent id.
 */
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common;

public interface IBattlesHistoryComponent : IMissionComponent
{
    IAsyncOperation<BattlesReportsReceivedEventArgs> GetBattlesReports();

    IAsyncOperation<BattleData> ReplayBattle(string battleId);

    IAsyncOperation<PlayerResourcesEventArgs> CollectDefenseReward(string battleId);

    GetOpponentOperation GetOpponent(string opponentId);

    InitiateRevengeOperation InitiateRevenge(string battleId);
}
