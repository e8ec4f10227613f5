/*
 * One battle preparation mode, with its tip text and an update event.
 */
using System;

public interface IBattlePreparationMode
{
    event Action StateUpdated;

    BattlePreparationMode Mode { get; }

    string Tip { get; }
}
