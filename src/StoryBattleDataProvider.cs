/*
 * Supplies a fixed two-wave scripted battle whose results are read from JSON resources.
 * currentBattleIndex selects the entry in battleInformations. InitiateMission deserializes that
 * wave's resource asynchronously and raises BattleInitiated with preparing-state data, or
 * InitiateBattleError if parsing failed. ContinueMission loads the same resource again for the
 * battle log. When another wave follows, it also loads that wave so the log event can carry the
 * next preparing data; after the last wave, the log event marks the campaign completed instead.
 * Raising the log is the only step that advances the index.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Purchasing;
using Dranera.PocketTroopers.Common.Shop;
using Dranera.PocketTroopers.Common.Simulation;
using LitJson;
using UnityEngine;

public sealed class StoryBattleDataProvider : IMultiwaveBattleDataProvider
{
    /// <summary>
    /// Both entries share the same location and segments and differ only in wave number and
    /// resource path; CurrentWave is the zero-based value later copied into CurrentWaveIndex.
    /// </summary>
    private readonly BattleInformation[] battleInformations = new[] {
                                                                     new BattleInformation(BattleLocationName.CampaignTrainingArea)
                                                                         {
                                                                             CurrentWave = 0,
                                                                             WavesCount = 2,
                                                                             ResourcePath = TUTORIA_BATTLE_WAVE1_PATH,
                                                                             Segments = new[] { 1, 2, 3 }
                                                                         },
                                                                     new BattleInformation(BattleLocationName.CampaignTrainingArea)
                                                                         {
                                                                             CurrentWave = 1,
                                                                             WavesCount = 2,
                                                                             ResourcePath = TUTORIA_BATTLE_WAVE2_PATH,
                                                                             Segments = new[] { 1, 2, 3 }
                                                                         }
                                                                 };

    /// <summary>
    /// Starts at 0 and is incremented only in RiseBattleLogReceivedEvent; with two entries it must
    /// stay below 2 whenever CurrentBattleInfo is read, or the array index throws.
    /// </summary>
    private int currentBattleIndex;

    public event Action InitiateBattleError;

    public event Action<BattlePreparingStateEventArgs> BattleInitiated;

    public event Action<BattleLogReceivedEventArgs> BattleLogReceived;
    
    private const string TUTORIA_BATTLE_WAVE1_PATH = "StoryBattleWaves/TutorWave1";
    private const string TUTORIA_BATTLE_WAVE2_PATH = "StoryBattleWaves/TutorWave2";

    private BattleInformation CurrentBattleInfo
    {
        get { return this.battleInformations[this.currentBattleIndex]; }
    }

    private BattleInformation NextBattleInfo
    {
        get
        {
            var nextBattleIndex = this.currentBattleIndex + 1;
            // With the index at 0 this yields the second entry; at 1 it yields null, which selects
            // the campaign-completed path in ContinueBattleDeserialization_Finished.
            return nextBattleIndex < this.battleInformations.Length ? this.battleInformations[nextBattleIndex] : null;
        }
    }

    public void InitiateMission()
    {
        var deserialization = this.GetSimulationInfoDeserialization(CurrentBattleInfo.ResourcePath);
        deserialization.Finished += this.InitiateBattleDeserialization_Finished;
        // The Finished handler is attached before Run, so a completion raised during Run still
        // reaches it.
        deserialization.Run();
    }

    public void ContinueMission()
    {
        var deserialization = this.GetSimulationInfoDeserialization(CurrentBattleInfo.ResourcePath);
        deserialization.Finished += this.ContinueBattleDeserialization_Finished;
        deserialization.Run();
    }

    private IDeserialization GetSimulationInfoDeserialization(string resourcePath)
    {
        // The cast assumes the resource is a text asset; if the path loads nothing, data is null
        // and reading data.text fails before any deserialization starts.
        var data = (TextAsset)Resources.Load(resourcePath);
        var serializer = new JSONSerializer();
        // A new serializer is built on each call, so the extra converter is registered once per
        // deserialization rather than accumulating.
        serializer.Settings.Converters.Add(new ActionLogParametersConverter());
        return new AsyncDeserialization(serializer, data.text, typeof(SimulationInfo));
    }

    private void InitiateBattleDeserialization_Finished(IDeserialization deserialization)
    {
        // On a parse failure only the error event fires; BattleInitiated is not raised and the
        // index does not move.
        if (deserialization.Exception != null)
        {
            this.OnInitiateBattleError();
            return;
        }

        var simulationInfo = (SimulationInfo)deserialization.Data;
        var battlePreparingStateData = this.CreateBattlePreparingStateData(simulationInfo, this.CurrentBattleInfo);
        var battlePreparingStateEventArgs = new BattlePreparingStateEventArgs(battlePreparingStateData);
        this.OnBattelInitiated(battlePreparingStateEventArgs);
    }

    private void ContinueBattleDeserialization_Finished(IDeserialization deserialization)
    {
        // The current wave's data is captured here because the next load's handler receives only
        // its own result.
        var simulationInfo = (SimulationInfo)deserialization.Data;
        if (this.NextBattleInfo != null)
        {
            var simulationDeserialization = this.GetSimulationInfoDeserialization(this.NextBattleInfo.ResourcePath);
            // The lambda closes over simulationInfo, so the current wave's log can be raised
            // together with the next wave's preparing data once the second load finishes.
            simulationDeserialization.Finished += result => this.NextPlayerProfileDeserialization_Finished(result, simulationInfo);
            simulationDeserialization.Run();
        }
        else
        {
            // Last wave: the overload below builds a profile that marks the campaign completed and
            // has no next preparing data.
            this.RiseBattleLogReceivedEvent(simulationInfo);
        }
    }

    private void NextPlayerProfileDeserialization_Finished(IDeserialization deserialization, SimulationInfo currentSimulationInfo)
    {
        var simulationInfo = (SimulationInfo)deserialization.Data;
        // NextBattleInfo is read here, before RiseBattleLogReceivedEvent increments the index;
        // read afterwards, it would point one entry too far.
        var profile = new PlayerProfileData
        {
            CampaignProgressData = new CampaignProgressData { IsCompleted = false },
            BattlePreparingStateData = this.CreateBattlePreparingStateData(simulationInfo, this.NextBattleInfo),
        };
        this.RiseBattleLogReceivedEvent(currentSimulationInfo, profile);
    }

    private void RiseBattleLogReceivedEvent(SimulationInfo simulationInfo)
    {
        var profile = new PlayerProfileData
        {
            CampaignProgressData = new CampaignProgressData { IsCompleted = true },
            BattlePreparingStateData = null,
        };
        this.RiseBattleLogReceivedEvent(simulationInfo, profile);
    }

    private void RiseBattleLogReceivedEvent(SimulationInfo simulationInfo, PlayerProfileData profile)
    {
        // Battle data must be built while CurrentBattleInfo is still the wave being reported, so
        // this comes before the increment.
        var battleData = this.CreateBattleData(simulationInfo, this.CurrentBattleInfo);
        var battleLogReceived = new BattleLogReceivedEventArgs(battleData, profile);
        // The index advances before the event is raised, so handlers that call back in already see
        // the next wave. For example, after wave 0's log the index is 1, and a following
        // InitiateMission loads the TutorWave2 resource.
        this.currentBattleIndex++;
        this.OnBattleLogReceived(battleLogReceived);
    }

    private BattleData CreateBattleData(SimulationInfo simulationInfo, BattleInformation battleInformation)
    {
        var battleInfo = simulationInfo.BattleInfo;
        var battleData = new BattleData
        {
            SimulationInfo = simulationInfo,
            PlayerSquadInfo = battleInfo.AttackerSquad,
            OpponentSquadInfo = battleInfo.DefenderSquad,
            PlayerArmyResult = this.GetPlayerArmyResult(battleInfo),
            Id = null,
            Reward = this.GetZeroReward(),
            TotalReward = this.GetZeroReward(),
            BattleResult = 0,
            BattleLocationName = battleInformation.LocationName,
            PlayerCamp = 0,
            Taunt = null
        };
        return battleData;
    }

    private PlayerReward GetZeroReward()
    {
        return new PlayerReward
        {
            Money = Money.Zero,
            GameRating = 0,
            SkillPoints = 0
        };
    }

    private System.Collections.Generic.List<SoldierBattleResultData> GetPlayerArmyResult(BattleInfo battleInfo)
    {
        var result = new System.Collections.Generic.List<SoldierBattleResultData>();
        foreach (var soldierInfo in battleInfo.GetSoldiers(Camp.Attacker))
        {
            // Each attacker soldier gets the same Good wound with a new timer, whatever happened
            // to it in the simulation.
            var wound = new Wound(WoundName.Good, new QuickTimer());
            var soldierBattleResultData = EntitiesDtoMapper.CreateSoldierBattleResultData(soldierInfo, wound);
            result.Add(soldierBattleResultData);
        }

        return result;
    }

    private BattlePreparingStateData CreateBattlePreparingStateData(SimulationInfo simulationInfo, BattleInformation battleInformation)
    {
        var preparingTimer = new QuickTimer();
        // GetStartBattleInfo changes the deserialized soldiers in place, so this simulationInfo
        // itself now shows everyone alive at full health.
        var battleInfo = this.GetStartBattleInfo(simulationInfo);
        var battleLocationBack = new BattleLocationBack(battleInformation.LocationName) { Segments = battleInformation.Segments };
        // The squad name stored in the resource is used as a translation key under "Battle" and
        // replaced by its translation.
        battleInfo.AttackerSquad.Name = Loc.GetTranslation("Battle", battleInfo.AttackerSquad.Name);
        preparingTimer.Start(TimeSpan.FromDays(1));
        return new BattlePreparingStateData
        {
            BattleType = BattleType.Rookie,
            BattleLocationBack = battleLocationBack,
            BattleInfo = battleInfo,
            PreparingTimer = preparingTimer,
            CurrentWaveIndex = battleInformation.CurrentWave,
            WavesCount = battleInformation.WavesCount,
            CurrentReward = this.GetZeroReward(),
            MissionId = string.Empty,
        };
    }

    private BattleInfo GetStartBattleInfo(SimulationInfo simulationInfo)
    {
        var battleInfo = simulationInfo.BattleInfo;
        // Every soldier in every squad, attackers and defenders alike, is revived and set to
        // MaxHealth.
        foreach (var squad in battleInfo.Squads)
        {
            foreach (var soldier in squad.Soldiers)
            {
                soldier.IsDead = false;
                soldier.Health = soldier.MaxHealth;
            }
        }

        return battleInfo;
    }

    private void OnInitiateBattleError()
    {
        var handler = this.InitiateBattleError;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnBattelInitiated(BattlePreparingStateEventArgs e)
    {
        var handler = this.BattleInitiated;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnBattleLogReceived(BattleLogReceivedEventArgs e)
    {
        var handler = this.BattleLogReceived;
        if (handler != null)
        {
            handler(e);
        }
    }
}
