using System;

public interface IFriendsArmyStorage
{
    /// <summary>
    /// Occurs when friend army is loaded.
    /// </summary>
    event Action<FriendArmyReceivedEventArgs> FriendArmyLoaded;

    void LoadFriendArmy(string friendGameId);

    /// <summary>
    /// Try-pattern: false means no army is available for that id.
    /// </summary>
    bool TryGetFriendArmy(string friendGameId, out ISoldier[] soldiers);
}
