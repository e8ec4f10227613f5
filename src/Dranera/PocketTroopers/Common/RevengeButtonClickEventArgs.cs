using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Asks for a revenge battle against the attacker of a battle report.
    /// </summary>
    public sealed class RevengeButtonClickEventArgs : EventArgs
    {
        public RevengeButtonClickEventArgs(string battleId, string opponentId)
        {
            this.BattleId = battleId;
            this.OpponentId = opponentId;
        }

        public string BattleId { get; private set; }

        public string OpponentId { get; private set; }
    }
}
