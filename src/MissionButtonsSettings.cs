/*
 * Immutable data objects that tell a mission button what to show, one subclass per mission type on
 * a shared base holding the type and a coming-soon flag. Parameterless constructors, and
 * VipCampaign built with true, give coming-soon forms that carry no mission data, while the other
 * constructors fill in opponents, names, timers or progress counts. Every property has a private
 * setter, so an object's content is fixed once it is constructed.
 */
using UnityEngine;

using Dranera.PocketTroopers;

public sealed class BossButtonSettings : MissionButtonSettings
{
    #region Members
    /// <summary>
    /// Set only by the progress constructor; otherwise it stays 0, and WinsLeftToReceiveBoss then
    /// subtracts 0.
    /// </summary>
    private readonly int winsCountAfterBoss; 
    #endregion

    #region Constructors

    public BossButtonSettings() : base(MissionType.Boss, isMissionTypeCommingSoon: true)
    {
    }

    /// <summary>
    /// Available-boss form: id and name come from the opponent's mission, and the opponent object
    /// itself serves as the countdown timer.
    /// </summary>
    public BossButtonSettings(BossOpponent opponent) : base(MissionType.Boss, isMissionTypeCommingSoon: false)
    {
        this.BossId = opponent.Mission.Id;
        this.BossName = opponent.Mission.Name;
        this.BossAvailableCountdown = opponent;
        this.IsBossAvailable = true;
    }

    /// <summary>
    /// Progress form for when no boss is available: it stores the wins so far and the range to
    /// expose as WinsLeftCountToShowBossProgress, leaving BossId, BossName and the countdown null.
    /// </summary>
    public BossButtonSettings(int winsCountAfterBoss, int winsLeftCountToShowBossProgress) : base(MissionType.Boss, isMissionTypeCommingSoon: false)
    {
        this.winsCountAfterBoss = winsCountAfterBoss;
        this.WinsLeftCountToShowBossProgress = winsLeftCountToShowBossProgress;
        this.IsBossAvailable = false;
    }

    #endregion

    #region Properties

    public string BossId
    {
        get;
        private set;
    }

    public string BossName
    {
        get;
        private set;
    }

    public ITimer BossAvailableCountdown
    {
        get;
        private set;
    }

    public bool IsBossAvailable
    {
        get;
        private set;
    }

    /// <summary>
    /// Computed on each read as the config's won-attacks condition minus the stored wins, so it
    /// follows the current config; for example, a condition of 10 and 7 wins give 3. It reaches
    /// zero or below once the wins meet the condition.
    /// </summary>
    public int WinsLeftToReceiveBoss
    {
        get
        {
            var gameConfigProvider = new GameConfigProvider();

            int requiredCondition = gameConfigProvider.GetBossWonAttacksCondition();

            return requiredCondition - this.winsCountAfterBoss;
        }
    }

    public int WinsLeftCountToShowBossProgress
    {
        get;
        private set;
    }

    #endregion
}

public sealed class CampaignButtonsSettings : MissionButtonSettings
{
    #region Constructors

    /// <summary>
    /// Holds the display values as given; nothing checks currentMission against missionsCount.
    /// </summary>
    public CampaignButtonsSettings(
        string campaignName, 
        int currentMission, 
        int missionsCount) : 
            base(MissionType.Campaign, isMissionTypeCommingSoon: false)
    {
        this.CampaignName = campaignName;
        this.CurrentMission = currentMission;
        this.MissionsCount = missionsCount;
    }

    #endregion

    #region Properties

    public string CampaignName
    {
        get;
        private set;
    }

    public int CurrentMission
    {
        get;
        private set;
    }

    public int MissionsCount
    {
        get;
        private set;
    }

    #endregion
}

public sealed class FarmButtonSettings : MissionButtonSettings
{
    #region Constructors

    public FarmButtonSettings() : base(MissionType.Farm, isMissionTypeCommingSoon: true)
    {
    }

    /// <summary>
    /// Name and id can be empty strings when the button only shows the countdown to the next farm
    /// mission.
    /// </summary>
    public FarmButtonSettings(string farmName, string farmMissionId, ITimer countdownTimer) : base(MissionType.Farm, isMissionTypeCommingSoon: false)
    {
        this.FarmName = farmName;
        this.FarmMissionId = farmMissionId;
        this.CountdownTimer = countdownTimer;
    }

    #endregion

    #region Properties

    public string FarmName
    {
        get;
        private set;
    }

    public string FarmMissionId
    {
        get;
        private set;
    }

    public ITimer CountdownTimer
    {
        get;
        private set;
    }

    #endregion
}

public sealed class LadderButtonSettings : MissionButtonSettings
{
    #region Constructors

    public LadderButtonSettings() : base(MissionType.Ladder, isMissionTypeCommingSoon: true)
    {
    }

    public LadderButtonSettings(LadderOpponent opponent) : base(MissionType.Ladder, isMissionTypeCommingSoon: false)
    {
        this.Opponent = opponent;
    }

    #endregion

    #region Properties

    public LadderOpponent Opponent
    {
        get;
        private set;
    }

    #endregion
}

/// <summary>
/// Base for all button settings; MissionType lets a consumer pick the matching button, and
/// IsMissionTypeCommingSoon marks instances built without mission data.
/// </summary>
public class MissionButtonSettings
{
    #region Methods

    public MissionButtonSettings(MissionType missionType, bool isMissionTypeCommingSoon)
    {
        this.MissionType = missionType;
        this.IsMissionTypeCommingSoon = isMissionTypeCommingSoon;
    }

    #endregion

    #region Properties

    public MissionType MissionType
    {
        get;
        private set;
    }

    public bool IsMissionTypeCommingSoon
    {
        get;
        private set;
    }

    #endregion
}

public sealed class PvpButtonSettings : MissionButtonSettings
{
    #region Constructors

    public PvpButtonSettings() : base(MissionType.Pvp, isMissionTypeCommingSoon: true)
    {
    }

    /// <summary>
    /// opponent may be null, which marks a countdown-only upcoming PvP button.
    /// </summary>
    public PvpButtonSettings(OpponentData opponent, ITimer countdownTimer) : base(MissionType.Pvp, isMissionTypeCommingSoon: false)
    {
        this.Opponent = opponent;
        this.CountdownTimer = countdownTimer;
    }

    #endregion

    #region Properties

    public OpponentData Opponent
    {
        get;
        private set;
    }

    public ITimer CountdownTimer
    {
        get;
        private set;
    }

    #endregion
}

public sealed class VipCampaignButtonSettings : MissionButtonSettings
{
    #region Constructors

    /// <summary>
    /// Carries no data beyond the flag; passing true gives the coming-soon form.
    /// </summary>
    public VipCampaignButtonSettings(bool isMissionTypeCommingSoon = false) : base(MissionType.VipCampaign, isMissionTypeCommingSoon)
    {
    }

    #endregion
}
