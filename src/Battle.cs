/*
 * Wraps one battle for the client in one of two forms. The first is a live multiwave fight, set up
 * from a preparing state and driven by an IBattleLauncher. The second is a finished battle, built
 * from BattleData for first-time or replay playback. In the live case, each battle log is checked
 * against the current wave and turned into simulation info, loot and, on the last wave, the final
 * result, then announced through SimulationInfoReceived; PrepareNextBattle later applies the squad
 * and preparing state saved from that log. A login for a multiwave battle refreshes the
 * preparation state, a log or login that does not fit the wave sequence raises
 * BattleFlowDesynchronized, and only Clean removes the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Unity.Scheduler;

public sealed class Battle
{
    private readonly Game game;
    private readonly IBattleLauncher battleLauncher;
    private readonly Scheduler scheduler;

    /// <summary>
    /// Zero-based index of the wave being prepared or fought, taken from the preparing state;
    /// CurrentWave exposes it one-based, so index 0 reads as wave 1.
    /// </summary>
    private int currentWaveIndex;

    /// <summary>
    /// Player squad info and preparing state from the latest battle log, kept until
    /// PrepareNextBattle applies them.
    /// </summary>
    private SquadInfo currentPlayerSquadInfo;
    private BattlePreparingStateData currentBattlePreparingStateData;

    /// <summary>
    /// In the live constructor this starts as a default defeat with an empty reward and is replaced
    /// only when the last wave's log arrives.
    /// </summary>
    private BattleResultData result;

    public Battle(Game game, BattlePreparationContext battlePreparationContext, IBattleLauncher battleLauncher)
        : this(game)
    {
        // The scheduler, launcher and BattleSquadPreparation are set only in this constructor; the
        // BattleData constructor leaves them null, which is why ContinueBattle, LeaveBattle, Clean
        // and IsLastOrSingleBattle check for null.
        scheduler = new Scheduler(game.Metronome);

        this.battleLauncher = battleLauncher;
        this.battleLauncher.BattleLogReceived += BattleLauncher_BattleLogReceived;

        var battlePreparationData = battlePreparationContext.BattlePreparingStateData;
        var battleInfo = battlePreparationData.BattleInfo;
        var attackerSquad = battleInfo.AttackerSquad;
        var defenderSquad = battleInfo.DefenderSquad;
        // Only the opponent's name is localized, under the OpponentSelectionScreen table; the
        // player squad keeps its raw name.
        var squadName = Loc.GetTranslation("OpponentSelectionScreen", defenderSquad.Name);
        var socialConnectionsComponent = game.ComponentContainer.GetComponent<ISocialConnectionComponent>();

        // The last argument is true only when the battle info is for wave index 0.
        PlayerSquad = new BattleSquad(attackerSquad, attackerSquad.Name, battleInfo.WaveIndex == 0);
        OpponentSquad = new BattleSquad(defenderSquad, squadName, battleInfo.WaveIndex == 0);

        var friendsBattleHelpManager = new FriendsBattleHelpManager(
            game.Player.SocialConnections,
            socialConnectionsComponent,
            PlayerSquad);

        BattleSquadPreparation = new BattleSquadPreparation(PlayerSquad, battlePreparationContext.BattlePreparationComponent, friendsBattleHelpManager);
        // Must run after BattleSquadPreparation is assigned, because it writes the next opponent
        // and the timer into it.
        SetupBattlePreparation(battlePreparationData);
        scheduler.Register(BattleSquadPreparation);

        result = new BattleResultData();

        Settings = new BattleSettings(battlePreparationContext.BattlePreparingStateData, BattlePlaybackType.FirstTime);
    }

    public Battle(Game game, BattleData battleData, BattlePlaybackType battlePlaybackType)
        : this(game)
    {
        var playerSquadInfo = battleData.PlayerSquadInfo;
        var opponentSquadInfo = battleData.OpponentSquadInfo;

        IEnumerable<IEnumerable<SkillData>> rewardSkills = battleData.Reward.Skills;
        var skills = rewardSkills.SelectMany(t => t);
        // Replays get an empty Loot; otherwise the reward's nested skill lists are flattened into
        // one sequence for the loot.
        Loot = battlePlaybackType == BattlePlaybackType.Replay
                ? new Loot()
                : new Loot(battleData.Reward.Money, battleData.Reward.SkillPoints, skills);

        PlayerSquad = new BattleSquad(playerSquadInfo, playerSquadInfo.Name, true);
        OpponentSquad = new BattleSquad(opponentSquadInfo, opponentSquadInfo.Name, true);

        CurrentSimulationInfo = battleData.SimulationInfo;
        result = new BattleResultData(battleData);
        Settings = new BattleSettings(battleData, battlePlaybackType);
    }

    private Battle(Game game)
    {
        this.game = game;
        // Subscribed by both public constructors through this one and removed only in Clean.
        this.game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
    }

    public event Action SimulationInfoReceived;
    public event Action BattleFlowDesynchronized;

    public BattleSquadPreparation BattleSquadPreparation { get; private set; }

    public BattleSquad PlayerSquad { get; private set; }

    public BattleSquad OpponentSquad { get; private set; }

    public BattleResultData Result
    {
        get
        {
            return result;
        }
    }

    public SimulationInfo CurrentSimulationInfo { get; private set; }

    public bool IsLastOrSingleBattle
    {
        get
        {
            // True when there is no preparation object, as with the BattleData constructor, so
            // finished or replayed battles count as single.
            return BattleSquadPreparation == null || BattleSquadPreparation.IsLastBattle;
        }
    }

    public Loot Loot { get; private set; }

    public int CurrentWave
    {
        get { return currentWaveIndex + 1; }
    }

    public int WavesCount { get; private set; }

    public BattleSettings Settings { get; private set; }

    public bool IsRunning { get; set; }

    public BattleSquad GetSquad(Camp camp)
    {
        // Any camp that is not the player's resolves to the opponent squad.
        return PlayerSquad.Camp == camp ? PlayerSquad : OpponentSquad;
    }

    public void PrepareNextBattle()
    {
        // Reads the state saved by the latest battle log; this sets currentWaveIndex before
        // PlayerSquad.Update uses it, and NextOpponentSquad before it becomes the opponent, so the
        // order matters. If the saved state is null, NextOpponentSquad and so OpponentSquad become
        // null.
        SetupBattlePreparation(currentBattlePreparingStateData);

        PlayerSquad.Update(currentPlayerSquadInfo, currentWaveIndex);
        OpponentSquad = BattleSquadPreparation.NextOpponentSquad;
        // Stays null until the next battle log supplies simulation info for the new wave.
        CurrentSimulationInfo = null;
    }

    public void HealSoldier(int soldierId)
    {
        List<SoldierBattleResultData> playerSoldiers = Result.PlayerSoldiersStateAfterBattle;
        // An unknown id leaves every soldier unchanged; a match gets its wound replaced by
        // WoundName.None.
        var playerSoldier = playerSoldiers.FirstOrDefault(data => data.Id == soldierId);

        if (playerSoldier != null)
        {
            playerSoldier.Wound = new Wound(WoundName.None, new QuickTimer());
        }
    }

    public void ContinueBattle()
    {
        if (battleLauncher != null)
        {
            // The preparation timer is reset before the launcher call, here and in LeaveBattle.
            BattleSquadPreparation.ResetTimer();
            battleLauncher.ContinueBattle(BattleSquadPreparation.AttackerVictimPairs);
        }
    }

    public void LeaveBattle()
    {
        if (battleLauncher != null)
        {
            BattleSquadPreparation.ResetTimer();
            battleLauncher.LeaveBattle();
        }
    }

    public void UpdatePlayerSquad(BattleInfo battleInfo)
    {
        PlayerSquad.Update(battleInfo.AttackerSquad, battleInfo.WaveIndex);
    }

    public void Clean()
    {
        game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;

        if (battleLauncher != null)
        {
            battleLauncher.BattleLogReceived -= BattleLauncher_BattleLogReceived;
        }

        if (scheduler != null)
        {
            scheduler.Clear();
        }
    }

    private bool IsBattleDesynchronized(SimulationInfo simulationInfo)
    {
        // A log is out of sync when its wave index is ahead of the current one: with
        // currentWaveIndex 0, a log for wave index 0 passes (1 <= 0 is false) while one for wave
        // index 1 fails (1 <= 1).
        return currentWaveIndex + 1 <= simulationInfo.BattleInfo.WaveIndex;
    }

    private void SetupSimulation(BattleData battleData, bool isLastWave)
    {
        CurrentSimulationInfo = battleData.SimulationInfo;

        PlayerReward playerReward = battleData.Reward;
        var skills = battleData.Reward.Skills.SelectMany(t => t);
        // Loot is rebuilt from this wave's reward on each log, not accumulated.
        Loot = new Loot(playerReward.Money, playerReward.SkillPoints, skills);

        if (isLastWave)
        {
            // Only the last wave's log yields the final result; clearing NextOpponentSquad leaves
            // no further opponent.
            result = GetFinalBattleResult(battleData);
            BattleSquadPreparation.NextOpponentSquad = null;
        }
    }

    private BattleResultData GetFinalBattleResult(BattleData battleData)
    {
        var finalResult = new BattleResultData(battleData);

        return finalResult;
    }

    private void SetupBattlePreparation(BattlePreparingStateData battlePreparationData)
    {
        // A null preparing state clears only the next opponent; wave index, wave count and timer
        // keep their previous values, and Update runs either way.
        if (battlePreparationData != null)
        {
            currentWaveIndex = battlePreparationData.CurrentWaveIndex;
            WavesCount = battlePreparationData.WavesCount;

            var defenderSquad = battlePreparationData.BattleInfo.DefenderSquad;
            var squadName = Loc.GetTranslation("OpponentSelectionScreen", defenderSquad.Name);
            var nextOpponentSquad = new BattleSquad(defenderSquad, squadName, false);

            BattleSquadPreparation.NextOpponentSquad = nextOpponentSquad;
            BattleSquadPreparation.SetTimer(battlePreparationData.PreparingTimer);
        }
        else
        {
            BattleSquadPreparation.NextOpponentSquad = null;
        }

        BattleSquadPreparation.Update();
    }

    private void UpdateMultiwave(BattlePreparingStateData battlePreparingStateData)
    {
        // While the battle is running the player squad is left alone and only the preparation
        // state below is refreshed.
        if (!IsRunning)
        {
            if (battlePreparingStateData == null)
            {
                // A missing preparing state while more battles are still expected counts as a
                // desynchronized flow.
                if (!IsLastOrSingleBattle)
                {
                    OnBattleFlowDesynchronized();
                }
            }
            else
            {
                UpdatePlayerSquad(battlePreparingStateData.BattleInfo);
            }
        }

        SetupBattlePreparation(battlePreparingStateData);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // Only the live constructor creates multiwave settings, so battles built from BattleData
        // ignore logins.
        if (Settings.IsMultiwaveBattle)
        {
            UpdateMultiwave(e.ProfileData.BattlePreparingStateData);
        }
    }

    private void BattleLauncher_BattleLogReceived(BattleLogReceivedEventArgs e)
    {
        BattleData battleData = e.BattleData;
        // A log for a later wave is dropped entirely: simulation info, loot and saved state stay
        // unchanged.
        if (IsBattleDesynchronized(battleData.SimulationInfo))
        {
            OnBattleFlowDesynchronized();
            return;
        }

        PlayerProfileData profile = e.Profile;
        // A profile with no further preparing state marks this log as the last wave.
        SetupSimulation(battleData, profile.BattlePreparingStateData == null);

        currentPlayerSquadInfo = battleData.PlayerSquadInfo;
        currentBattlePreparingStateData = profile.BattlePreparingStateData;

        // Raised last, so handlers see the new simulation info, loot and saved state.
        OnSimulationInfoReceived();
    }

    private void OnSimulationInfoReceived()
    {
        if (SimulationInfoReceived != null)
        {
            SimulationInfoReceived();
        }
    }

    private void OnBattleFlowDesynchronized()
    {
        if (BattleFlowDesynchronized != null)
        {
            BattleFlowDesynchronized();
        }
    }
}
