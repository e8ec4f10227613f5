/*
 * A read-only soldier status: fighting squad index, wound, training and overall state.
 */
using Dranera.PocketTroopers.Common;

public interface ISoldierStatusContainer
{
    int FightingSquadIndex { get; }
    Wound Wound { get; }
    Training Training { get; }
    SoldierState State { get; }
}
