/*
 * Describes how a battle is presented, built from one of two sources. A preparing state gives a
 * multiwave battle with location name, background segments and mission id. BattleData gives a
 * single-wave battle with one background segment, the taunt and a flag for broken player skills.
 * Members a constructor does not set keep their defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

public sealed class BattleSettings
{
    public BattleSettings(BattlePreparingStateData preparingStateData, BattlePlaybackType battlePlaybackType)
    {
        var battleLocationBack = preparingStateData.BattleLocationBack;
        BattleLocationName = battleLocationBack.LocationName;
        BackgroundSegments = battleLocationBack.Segments;
        BattlePlaybackType = battlePlaybackType;
        IsMultiwaveBattle = true;

        MissionId = preparingStateData.MissionId;
    }

    public BattleSettings(BattleData battleData, BattlePlaybackType battlePlaybackType)
    {
        BackgroundSegments = new int[] { 0 };
        BattlePlaybackType = battlePlaybackType;
        IsMultiwaveBattle = false;

        BattleLocationName = battleData.BattleLocationName;
        Taunt = battleData.Taunt;
        // True when at least one soldier result lists a broken skill; false for an empty army.
        IsPlayerHasBrokenSkills = battleData.PlayerArmyResult.Any(item => item.BrokenSkills.Length > 0);
    }

    public BattleLocationName BattleLocationName { get; private set; }

    public IEnumerable<int> BackgroundSegments { get; private set; }

    public BattlePlaybackType BattlePlaybackType { get; private set; }

    public TauntName? Taunt { get; private set; }

    public bool IsPlayerHasBrokenSkills { get; private set; }

    public bool IsMultiwaveBattle { get; private set; }

    public string MissionId { get; private set; }
}
