/*
 * Raid operations: fetch opponents, reroll one by id, and start a battle at a location.
 */
using Dranera.PocketTroopers.Common;

public interface IArenaComponent : IMissionComponent
{
    GetRaidOpponentsOperation GetBattleOpponents();

    RerollRaidOpponentOperation RerollRaidOpponent(string opponentId);

    InitiateRaidOperation InitiateBattle(string opponentId, BattleLocationName locationName);
}
