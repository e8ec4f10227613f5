using Dranera.PocketTroopers.Common;

/// <summary>
/// What a mission offers before it is started: its enemies, its reward and the classes the
/// attacking squad must or must not bring.
/// </summary>
public sealed class MissionSummary
{
    public MissionSummary(MissionEnemySummary[] enemies, PlayerReward reward, string name, string id, int level, InitMissionCondition initCondition)
    {
        Enemies = enemies;
        Reward = reward;
        Name = name;
        Id = id;
        Level = level;
        InitCondition = initCondition;
    }

    /// <summary>
    /// Gets the enemy soldiers with the count of each.
    /// </summary>
    public MissionEnemySummary[] Enemies { get; private set; }

    /// <summary>
    /// Gets the reward for winning the mission.
    /// </summary>
    public PlayerReward Reward { get; private set; }

    /// <summary>
    /// Gets the localization key of the mission name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the mission id.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Gets the mission level.
    /// </summary>
    public int Level { get; private set; }

    /// <summary>
    /// Gets the classes the attacking squad must or must not contain.
    /// </summary>
    public InitMissionCondition InitCondition { get; private set; }
}
