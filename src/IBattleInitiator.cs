using System;

/// <summary>
/// Implemented by IArena and IBattleHistory, which add their own success events.
/// </summary>
public interface IBattleInitiator
{
    /// <summary>
    /// Occured when initiate battle request is failed.
    /// </summary>
    event Action InitiateBattleError;

    /// <summary>
    /// Launches battle initiating process.
    /// </summary>
    void InitiateBattle();
}
