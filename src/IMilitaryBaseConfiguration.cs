/*
 * Configuration lookups for room improvements, keyed by improvement name and, where values depend
 * on it, by level. They cover the config itself, upgrade requirements and cost, initial and
 * maximum level, named parameters, and visibility.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

public interface IMilitaryBaseConfiguration
{
    RoomImprovementConfig GetRoomImprovementConfig(RoomImprovementName improvementName);

    ImprovementUpgadeRequirement GetUpgradeToLevelRequirement(RoomImprovementName improvementName, int improvementLevel);

    int GetImprovementMaxLevel(RoomImprovementName improvementName);

    int GetImprovementInitialLevel(RoomImprovementName improvementName);

    Money GetImprovementUpgradeCost(RoomImprovementName improvementName, int level);

    /// <summary>
    /// Returns one named numeric parameter as a double for the given improvement and level.
    /// </summary>
    double GetImprovementParameter(RoomImprovementName improvementName, RoomImprovementParameterName roomImprovementParameterName, int level);

    bool GetImprovementVisibleState(RoomImprovementName improvementId);
}
