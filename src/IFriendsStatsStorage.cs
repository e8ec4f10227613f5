using System;
using System.Collections.Generic;

public interface IFriendsStatsStorage
{
    /// <summary>
    /// Occurs when friends stats are refreshed.
    /// </summary>
    event Action FriendsStatsRefreshed;

    void RefreshFriendsStats();

    /// <summary>
    /// Returns a List; read it again after FriendsStatsRefreshed fires.
    /// </summary>
    List<PlayerStats> GetFriendsStats();
}
