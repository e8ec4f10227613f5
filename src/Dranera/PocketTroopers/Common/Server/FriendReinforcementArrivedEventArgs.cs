using System;

namespace Dranera.PocketTroopers.Common.Server
{
    /// <summary>
    /// Tells that a friend's soldier joined the player's squad.
    /// </summary>
    public sealed class FriendReinforcementArrivedEventArgs : EventArgs
    {
        public FriendReinforcementArrivedEventArgs(BattleSoldier soldier, string friendGameId)
        {
            this.Soldier = soldier;
            this.FriendGameId = friendGameId;
        }

        public BattleSoldier Soldier { get; private set; }

        public string FriendGameId { get; private set; }
    }
}
