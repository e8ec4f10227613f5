namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The kind of battle. Each kind has the names its callers use: PVP is Arena, History and
    /// BattleReport are Replay, Boss is Bosses, Ladder is ArenaLadder and VipCampaign is Vip.
    /// </summary>
    public enum BattleType
    {
        Arena = 1,
        PVP = Arena,
        Replay = 2,
        History = Replay,
        BattleReport = Replay,
        Campaign = 3,
        Farm = 4,
        Bosses = 5,
        Boss = Bosses,
        ArenaLadder = 6,
        Ladder = ArenaLadder,
        Vip = 7,
        VipCampaign = Vip,
        Rookie = 8,
        Multiwave = 9
    }
}
