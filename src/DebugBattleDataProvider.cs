/*
 * Replays a stored battle as a multiwave mission without a server. InitiateMission loads a JSON
 * text asset, deserializes it asynchronously into SimulationInfo and raises BattleInitiated with
 * preparing-state data. Each ContinueMission then raises BattleLogReceived for the current wave
 * and moves the wave index forward. The same deserialized simulation is reused for every wave, so
 * InitiateMission must have finished successfully before ContinueMission is called.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Simulation;

public sealed class DebugBattleDataProvider : IMultiwaveBattleDataProvider
{
    private const string BATTLE_LOG_STORAGE_PATH = "StoryBattleWaves/DemoBattle";

    /// <summary>
    /// Wave count, segment indices and location name are all fixed in the constructor from the
    /// scene.
    /// </summary>
    private readonly BattleLocationName battleLocationName;
    private readonly int wavesCount;
    private readonly int[] segments;

    private SimulationInfo simulationInfo;
    /// <summary>
    /// Zero-based index of the wave being played; only RiseBattleLogReceivedEvent increments it.
    /// </summary>
    private int currentBattleIndex;

    public DebugBattleDataProvider(Scene battleScene)
    {
        wavesCount = GetBattleWavesCount(battleScene);
        segments = GetSegments(battleScene);
        battleLocationName = battleScene.ToBattleLocationName();
    }

    public event Action InitiateBattleError;

    public event Action<BattlePreparingStateEventArgs> BattleInitiated;

    public event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    public void InitiateMission()
    {
        StartDeserialization();
    }

    public void ContinueMission()
    {
        PlayerProfileData profile;
        // Example with 3 waves: the calls at index 0 and 1 send preparing data for waves 1 and 2.
        // The call at index 2 marks the campaign completed and sends no preparing data.
        if (currentBattleIndex == wavesCount - 1)
        {
            profile = new PlayerProfileData();
            profile.CampaignProgressData = new CampaignProgressData { IsCompleted = true };
            profile.BattlePreparingStateData = null;
        }
        else
        {
            profile = new PlayerProfileData();
            profile.CampaignProgressData = new CampaignProgressData { IsCompleted = false };
            profile.BattlePreparingStateData = CreateBattlePreparingStateData(simulationInfo);
            // Set after creation because CreateBattlePreparingStateData fills in the current
            // index, not the next one.
            profile.BattlePreparingStateData.CurrentWaveIndex = currentBattleIndex + 1;
        }

        RiseBattleLogReceivedEvent(profile);
    }

    private int GetBattleWavesCount(Scene scene)
    {
        switch (scene)
        {
            case Scene.MultiwaveDesert:
                return 20;
            default:
                return 3;
        }
    }

    /// <summary>
    /// Returns the indices 0 to n-1: ten entries, 0 through 9, for MultiwaveDesert, and a single 0
    /// for any other scene.
    /// </summary>
    private int[] GetSegments(Scene scene)
    {
        var segmentsCount = GetDufferentSegmentsCount(scene);

        var result = new int[segmentsCount];

        for (var i = 0; i < result.Length; i++)
        {
            result[i] = i;
        }

        return result;
    }

    private int GetDufferentSegmentsCount(Scene scene)
    {
        switch (scene)
        {
            case Scene.MultiwaveDesert:
                return 10;
            default:
                return 1;
        }
    }

    private void StartDeserialization()
    {
        var deserialization = GetSimulationInfoDeserialization(BATTLE_LOG_STORAGE_PATH);
        // The handler is attached before Run so that no result is missed if the deserialization
        // finishes during Run itself.
        deserialization.Finished += InitiateBattleDeserialization_Finished;
        deserialization.Run();
    }

    private IDeserialization GetSimulationInfoDeserialization(string resourcePath)
    {
        // If no asset exists at the path, Resources.Load returns null, and reading text throws
        // before any event is raised.
        var resource = (UnityEngine.TextAsset)UnityEngine.Resources.Load(resourcePath);
        var serializer = new JSONSerializer();
        serializer.Settings.Converters.Add(new ActionLogParametersConverter());
        return new AsyncDeserialization(serializer, resource.text, typeof(SimulationInfo));
    }

    private void InitiateBattleDeserialization_Finished(IDeserialization deserialization)
    {
        // A failed deserialization raises InitiateBattleError and leaves simulationInfo unset.
        if (deserialization.Exception != null)
        {
            OnInitiateBattleError();
        }
        else
        {
            simulationInfo = (SimulationInfo)deserialization.Data;
            var preparingStateData = CreateBattlePreparingStateData(simulationInfo);
            var eventArgs = new BattlePreparingStateEventArgs(preparingStateData);

            OnBattelInitiated(eventArgs);
        }
    }

    private BattlePreparingStateData CreateBattlePreparingStateData(SimulationInfo simulationInfo)
    {
        var preparingTimer = new QuickTimer();
        var info = GetStartBattleInfo(simulationInfo);
        var battleLocationBack = new BattleLocationBack(battleLocationName) { Segments = segments };
        // This writes into the shared BattleInfo, so the attacker squad name is replaced on the
        // deserialized object itself each time this method runs.
        info.AttackerSquad.Name = Loc.GetTranslation("Battle", info.AttackerSquad.Name);

        // The preparing timer starts with a one-day span. Rewards are zero and the mission id is
        // empty.
        preparingTimer.Start(TimeSpan.FromDays(1));

        var result = new BattlePreparingStateData
        {
            BattleType = BattleType.Multiwave,
            BattleLocationBack = battleLocationBack,
            BattleInfo = info,
            PreparingTimer = preparingTimer,
            CurrentWaveIndex = currentBattleIndex,
            WavesCount = wavesCount,
            CurrentReward = GetZeroReward(),
            MissionId = string.Empty,
        };

        return result;
    }

    private BattleInfo GetStartBattleInfo(SimulationInfo simulationInfo)
    {
        // Works in place on the deserialized BattleInfo and revives every soldier in every squad
        // at full health, so each wave starts fresh even though the same object is reused.
        var result = simulationInfo.BattleInfo;

        foreach (var squad in result.Squads)
        {
            foreach (var soldier in squad.Soldiers)
            {
                soldier.IsDead = false;
                soldier.Health = soldier.MaxHealth;
            }
        }

        return result;
    }

    private BattleData CreateBattleData()
    {
        var battleInfo = simulationInfo.BattleInfo;
        // Stamps the wave index onto the shared BattleInfo before building the data; the attacker
        // squad becomes the player and the defender becomes the opponent.
        battleInfo.WaveIndex = currentBattleIndex;

        var result = new BattleData
        {
            SimulationInfo = simulationInfo,

            PlayerSquadInfo = battleInfo.AttackerSquad,
            OpponentSquadInfo = battleInfo.DefenderSquad,

            PlayerArmyResult = GetPlayerArmyResult(battleInfo),

            Id = null,

            Reward = GetZeroReward(),
            TotalReward = GetZeroReward(),

            BattleResult = default(BattleResult),

            BattleLocationName = battleLocationName,

            PlayerCamp = default(Camp),

            Taunt = null,
        };

        return result;
    }

    private List<SoldierBattleResultData> GetPlayerArmyResult(BattleInfo battleInfo)
    {
        var result = new List<SoldierBattleResultData>();

        // Attacker-camp soldiers are treated as the player's, matching PlayerSquadInfo. Each one
        // gets a wound with the default name and a new timer.
        var playerSoldiers = battleInfo.GetSoldiers(Camp.Attacker);

        foreach (var playerSolder in playerSoldiers)
        {
            var wound = new Wound(default(WoundName), new QuickTimer());
            var resultData = EntitiesDtoMapper.CreateSoldierBattleResultData(playerSolder, wound);
            result.Add(resultData);
        }

        return result;
    }

    private PlayerReward GetZeroReward()
    {
        var zeroMoney = Money.Zero;
        // A new reward object is created on every call, so the separate reward fields never share
        // one instance.
        var reward = new PlayerReward { Money = zeroMoney, GameRating = 0, SkillPoints = 0 };
        return reward;
    }

    private void RiseBattleLogReceivedEvent(PlayerProfileData profile)
    {
        // The data is built with the current index before the increment, so listeners receive that
        // wave while the counter already points at the next one.
        var data = CreateBattleData();
        var eventArgs = new BattleLogReceivedEventArgs(data, profile);

        currentBattleIndex++;

        OnBattleLogReceived(eventArgs);
    }

    private void OnInitiateBattleError()
    {
        // Copying the delegate to a local keeps it from becoming null between the check and the
        // call if a handler unsubscribes on another thread.
        var handler = InitiateBattleError;

        if (handler != null)
        {
            handler.Invoke();
        }
    }

    private void OnBattelInitiated(BattlePreparingStateEventArgs e)
    {
        var handler = BattleInitiated;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnBattleLogReceived(BattleLogReceivedEventArgs e)
    {
        var handler = BattleLogReceived;

        if (handler != null)
        {
            handler(e);
        }
    }
}
