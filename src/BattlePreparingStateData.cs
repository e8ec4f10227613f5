using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Server state of a battle being prepared, its timer, waves and current reward.
/// </summary>
public class BattlePreparingStateData
{
    public BattlePreparingStateData() {}

    /// <summary>
    /// <para>- must be PvbType or PveType in case of prepare mission</para>
    /// </summary>
    public BattleType BattleType { get; set; }

    /// <summary>
    /// <para>- In result you recieve 'back'(CampaignName or VipCampaignName)</para>
    /// </summary>
    public BattleLocationBack BattleLocationBack { get; set; }

    /// <summary>
    /// <para>- This info could be used to show and validate distribution of opponents soldiers and to validate number of waves and waves topology</para>
    /// </summary>
    public BattleInfo BattleInfo { get; set; }

    /// <summary>
    /// <para>- In result you recieve 'TimerState'(OnPause, InProgress, Stopped)</para>
    /// </summary>
    public QuickTimer PreparingTimer { get; set; }

    /// <summary>
    /// Index of the current wave out of WavesCount.
    /// </summary>
    public int CurrentWaveIndex { get; set; }

    public int WavesCount { get; set; }

    public PlayerReward CurrentReward { get; set; }

    /// <summary>
    /// <para>- 'id' in class AbstractMissionData</para>
    /// </summary>
    public string MissionId { get; set; }
}
