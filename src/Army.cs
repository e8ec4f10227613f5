using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;
using Debug = UnityEngine.Debug;

/// <summary>
/// Contains all information about player's battle crew.
/// </summary>
public sealed class Army : IAvatarImagesData, ISkillsSynchronizer, IHasRunnables
{
    private readonly IArmyComponent armyComponent;
    private readonly ISoldierComponent soldierComponent;
    private readonly ISoldierConfiguration configuration;
    private readonly PlayerResources resources;
    private readonly AdRewards adRewards;

    private BrokenSkill[] brokenSkills;

    private readonly List<Soldier> soldiers = new List<Soldier>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Army"/> class.
    /// </summary>
    /// <param name="player">The player.</param>
    /// <param name="armyComponent">The army component.</param>
    /// <param name="soldierComponent">A component that handles with soldier.</param>
    /// <param name="configuration">The soldier configuration.</param>
    /// <param name="hq">The HQ.</param>
    public Army(Player player, IArmyComponent armyComponent, ISoldierComponent soldierComponent, ISoldierConfiguration configuration, Headquarters hq)
    {
        resources = player.Resources;
        this.armyComponent = armyComponent;
        this.soldierComponent = soldierComponent;
        this.configuration = configuration;
        Arsenal = new Arsenal(player, armyComponent, hq);
        Arsenal.RepairSkillSucceded += this.Arsenal_RepairSkillSucceded;
        SkillTemporaryStorage = new SkillTemporaryStorage(Arsenal, armyComponent);
        adRewards = player.AdRewards;
    }

    /// <summary>
    /// Occurs when [new soldier recruited].
    /// </summary>
    public event Action<Soldier> SoldierRecruited;

    /// <summary>
    /// Occurs when soldier deleted from [army].
    /// </summary>
    public event Action SoldierDeleted;

    /// <summary>
    /// Occurs when [army updated].
    /// </summary>
    public event Action Updated;

    /// <summary>
    /// Occurs when status of the soldier is changed.
    /// </summary>
    public event Action<SoldierStateChangedEventArgs> SoldierStatusChanged;

    /// <summary>
    /// Occurs when avatar parameters (genome or equipment changed).
    /// </summary>
    public event Action AvatarParametersChanged;

    /// <summary>
    /// Occurs when broken skills were repaired.
    /// </summary>
    public event Action<IEnumerable<BrokenSkill>> SkillsRepaired;

    /// <summary>
    /// Occurs when trainings of the soldier are reset.
    /// </summary>
    public event Action<Soldier> SoldierTrainingsReseted;

    #region IHasRunnables

    /// <summary>
    /// The skill temporary storage owns the only runnables; this type adds none of its own.
    /// </summary>
    public IEnumerable<IRunnable> GetRunnables()
    {
        return SkillTemporaryStorage.GetRunnables();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the soldiers array.
    /// </summary>
    public Soldier[] Soldiers => soldiers.ToArray();

    /// <summary>
    /// Gets the list of ready fighters.
    /// </summary>
    public List<Soldier> ReadyFighters
    {
        get
        {
            var result = this.GetSoldiers(s => s.State == SoldierState.InSquad);
            // Sorting by FightingSquadIndex gives squad order, which SynchronizeSoldiersIndices
            // sends to the server as the position of each id.
            result.Sort((s1, s2) => { return s1.FightingSquadIndex.CompareTo(s2.FightingSquadIndex); });
            return result;
        }
    }

    /// <summary>
    /// Gets collection of active skills from ready fighters.
    /// </summary>
    public IEnumerable<Skill> ReadyFightersActiveSkills
    {
        get { return ReadyFighters.SelectMany(s => s.ActiveSkills); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has fighters which have broken active skills.
    /// </summary>
    /// <value><c>true</c> if this instance has fighters who have broken active skills; otherwise, <c>false</c>.</value>
    public bool HasReadyFightersWithBrokenSkills
    {
        get
        {
            foreach (Soldier soldier in ReadyFighters)
            {
                if (soldier.HasBrokenActiveSkills)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has at least one ready fighter.
    /// </summary>
    /// <value><c>true</c> if this instance has fighters; otherwise, <c>false</c>.</value>
    public bool HasFighters
    {
        get { return ReadyFighters.Count > 0; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty;
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
        get { return soldiers.Count == 0; }
    }

    /// <summary>
    /// Gets the player's <see cref="Arsenal"/> which contains shared skills.
    /// </summary>
    public Arsenal Arsenal { get; private set; }

    /// <summary>
    /// Gets a value indicating whether arsenal extra slots are unlocked.
    /// </summary>
    public bool IsArsenalExtraSlotsUnlocked { get; private set; }

    /// <summary>
    /// Gets the skill temporary storage.
    /// </summary>
    public SkillTemporaryStorage SkillTemporaryStorage { get; private set; }

    /// <summary>
    /// Gets the free training resets count.
    /// </summary>
    public int FreeTrainingResetsCount { get; private set; }

    private PlayerResources Resources
    {
        // Reads the global game context, not the resources passed to the constructor; repair
        // handlers write through this path while recruiting and deletion use the captured
        // instance.
        get { return GameContext.Game.Player.Resources; }
    }

    #endregion

    #region IAvatarImagesData

    public AvatarImageParameters[] GetAvatarImagesData()
    {
        var imagesParameters = new List<AvatarImageParameters>();

        foreach (Soldier soldier in Soldiers)
        {
            var imageParameters = new AvatarImageParameters(soldier.Id, soldier.Class, soldier.Genome);
            imagesParameters.Add(imageParameters);
        }

        return imagesParameters.ToArray();
    }

    #endregion

    /// <summary>
    /// Gets the soldier by specific Id
    /// </summary>
    /// <param name="id">The soldier's identifier.</param>
    /// <returns>Soldier for specified Id.</returns>
    public Soldier GetSoldier(int id)
    {
        foreach (var soldier in soldiers)
        {
            if (soldier.Id == id)
            {
                return soldier;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the specified soldiers from army.
    /// </summary>
    /// <param name="condition">The condition.</param>
    /// <returns>Soldiers that verifies by condition.</returns>
    public List<Soldier> GetSoldiers(Predicate<Soldier> condition)
    {
        var result = new List<Soldier>(this.soldiers.Count);
        for (int i = 0; i < this.soldiers.Count; i++)
        {
            var soldier = this.soldiers[i];
            bool got = condition(soldier);
            if (got)
            {
                result.Add(soldier);
            }
        }

        return result;
    }

    /// <summary>
    /// Adds the recruited soldier to Army.
    /// </summary>
    /// <param name="soldierData">The soldier.</param>
    public void RecruitSoldier(SoldierData soldierData)
    {
        var soldier = new Soldier(soldierData, this.soldierComponent, this.resources, configuration);
        AddSoldier(soldier);
        OnSoldierRecruited(soldier);
        OnAvatarParametersChanged();
    }

    /// <summary>
    /// Updates army with specified data.
    /// </summary>
    /// <param name="armyData">The army data</param>
    /// <param name="profileChanged">if set to <c>true</c> profile changed.</param>
    public void UpdateData(ArmyData armyData, bool profileChanged)
    {
        this.Arsenal.UpdateData(armyData.ArsenalData, profileChanged);

        IsArsenalExtraSlotsUnlocked = armyData.IsArsenalExtraSlotsUnlocked;
        FreeTrainingResetsCount = armyData.FreeTrainingResetsCount;

        // An empty army means first load, so every soldier is created without any diffing or
        // removal events.
        if (this.soldiers.Count == 0)
        {
            foreach (var soldierData in armyData.Soldiers)
            {
                var soldier = new Soldier(soldierData, this.soldierComponent, this.resources, configuration);
                AddSoldier(soldier);
            }
        }
        else
        {
            // On a profile switch every existing soldier is dropped first, so UpdateArmy rebuilds
            // all of them from the new data instead of matching ids across profiles.
            if (profileChanged)
            {
                RemoveSolders();
            }

            UpdateArmy(armyData.Soldiers);
        }

        // Runs after the soldier list is settled so that the Updated handlers see storage and
        // soldiers in the same state.
        this.SkillTemporaryStorage.UpdateCollection(armyData.SkillTemporaryItems);

        OnArmyUpdated();
    }

    /// <summary>
    /// Deletes soldier by id.
    /// </summary>
    /// <param name="soldierId">The soldier identifier.</param>
    public void DeleteSoldier(int soldierId)
    {
        // Pending skill changes are pushed before the delete request, while the soldier still
        // exists and its slots can still be exchanged with the arsenal.
        SynchronizeSkills(soldierId);

        var operation = armyComponent.DeleteSoldier(soldierId);
        operation.Succeeded += DeleteSoldier_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Synchronizes skills of the specified soldier and the arsenal if they were changed.
    /// </summary>
    /// <param name="soldierId">The soldier id.</param>
    public void SynchronizeSkills(int soldierId)
    {
        Soldier soldier = GetSoldier(soldierId);
        if (soldier != null)
        {
            var soldierSkillCollection = soldier.SkillsCollection;
            var armySkillCollection = this.Arsenal.SkillsCollection;

            // A request is sent only when either side has changed; both flags are cleared before
            // sending, so a failed request is not retried by a later call unless something changes
            // again.
            if (soldierSkillCollection.IsStateChanged || armySkillCollection.IsStateChanged)
            {
                soldierSkillCollection.IsStateChanged = false;
                armySkillCollection.IsStateChanged = false;

                var operation = this.armyComponent.SynchronizeSkills(soldierId, soldierSkillCollection.SkillSlots, armySkillCollection.SkillSlots);
                operation.Send();
            }
        }
    }

    /// <summary>
    /// Synchronizes the soldiers indexes.
    /// </summary>
    public void SynchronizeSoldiersIndices()
    {
        List<Soldier> fighters = this.ReadyFighters;
        var soldierIds = new int[fighters.Count];

        for (int i = 0; i < fighters.Count; i++)
        {
            soldierIds[i] = fighters[i].Id;
        }

        var operation = this.armyComponent.SynchronizeSoldiersIndices(soldierIds);
        operation.Send();
    }

    /// <summary>
    /// Sends request for repair broken skills using ads
    /// </summary>
    /// <param name="adsProviderType">Type of the ads provider.</param>
    /// <param name="skillsToRepair">The broken skills to repair.</param>
    public void AdsRepairRequest(AdsProviderType adsProviderType, BrokenSkill[] skillsToRepair)
    {
        // Kept for the success handler, which repairs and reports exactly these skills; a second
        // request before the first succeeds replaces the list.
        this.brokenSkills = skillsToRepair;

        var operation = this.armyComponent.RepairSkillsWithAds(adsProviderType, skillsToRepair);
        operation.Succeeded += this.RepairSkillsWithAdsOperation_Succeeded;
        operation.Send();
    }

    public void ResetSoldiersTraining(int soldierId)
    {
        var operation = armyComponent.ResetSoldierTraining(soldierId);
        operation.Succeeded += ResetSoldierTraining_Succeeded;
        operation.Send();
    }

    public Price GetTrainingsResetPrice(int soldierId)
    {
        Soldier soldier = GetSoldier(soldierId);
        Price price;
        var provider = new GameConfigProvider();
        // A free reset at army level or on the soldier makes the price empty, and the army-level
        // count wins first. The soldier must exist, since a null soldier throws here.
        if (FreeTrainingResetsCount > 0 || soldier.FreeTrainingResetsCount > 0)
        {
            price = new Price();
        }
        else
        {
            price = provider.GetTrainingResetPrice(soldier.Training.CurrentTrainingLevel);
        }

        return price;
    }

    #region Private Methods

    /// <summary>
    /// Every soldier added is subscribed here and must leave through DisposeSoldier, or its
    /// handlers stay attached and keep reaching this army.
    /// </summary>
    private void AddSoldier(Soldier soldier)
    {
        soldier.StatusChanged += Soldier_StatusChanged;
        soldier.RepairSkillSucceded += Soldier_RepairSkillSucceded;
        soldiers.Add(soldier);
    }

    private void DisposeSoldier(Soldier soldierToDispose)
    {
        soldierToDispose.StatusChanged -= this.Soldier_StatusChanged;
        soldierToDispose.RepairSkillSucceded -= this.Soldier_RepairSkillSucceded;
        soldiers.Remove(soldierToDispose);
    }

    private void UpdateFightingSquadIndexes(List<Soldier> fighters, Soldier soldierWithUpdatedStatus)
    {
        // The changed soldier is placed after every existing index before sorting. If it joined
        // the squad it lands last; the renumbering below then packs indexes to 0..n-1, e.g.
        // indexes 0, 2 and a newcomer give 0, 1, 2.
        soldierWithUpdatedStatus.FightingSquadIndex = fighters.Count;

        // to reset indexes of non-fighters
        List<Soldier> nonFighters = new List<Soldier>(soldiers);
        foreach (Soldier fighter in fighters)
        {
            nonFighters.Remove(fighter);
        }

        foreach (Soldier nonFighter in nonFighters)
        {
            // Soldiers outside the squad always carry -1, so stale indexes never affect a later
            // sort.
            nonFighter.FightingSquadIndex = -1;
        }

        fighters.Sort((f1, f2) => f1.FightingSquadIndex.CompareTo(f2.FightingSquadIndex));
        for (int i = 0; i < fighters.Count; i++)
        {
            var fighter = fighters[i];
            fighter.FightingSquadIndex = i;
        }
    }

    private void UpdateArmy(IList<SoldierData> newSoldiers)
    {
        // Soldiers missing from the server list are collected first and removed afterwards,
        // because removing while enumerating the list would throw.
        var killedSoldiers = new List<Soldier>(soldiers.Count);
        foreach (var soldier in soldiers)
        {
            var newSoldier =
                newSoldiers.FirstOrDefault(data => data.Id == soldier.Id);
            if (newSoldier == null)
            {
                killedSoldiers.Add(soldier);
            }
        }

        foreach (var killedSoldier in killedSoldiers)
        {
            DisposeSoldier(killedSoldier);
        }

        // Ids already present are updated in place so that existing subscribers and references
        // stay valid; only unknown ids create new soldiers.
        for (int i = 0; i < newSoldiers.Count; i++)
        {
            var soldierData = newSoldiers[i];
            var soldier = GetSoldier(soldierData.Id);
            if (soldier == null)
            {
                var newSoldier = new Soldier(soldierData, this.soldierComponent, this.resources, configuration);
                AddSoldier(newSoldier);
            }
            else
            {
                soldier.Update(soldierData);
            }
        }

        // To ensure Soldiers and ReadyFighters collections are consistent.
        if (killedSoldiers.Count > 0)
        {
            // Deletion events fire only when someone was actually removed; additions from this
            // path raise no recruit event.
            ProcessDisposeExtraSoldiers();
        }
    }

    private void ProcessDisposeExtraSoldiers()
    {
        OnSoldierDeleted();
        OnArmyUpdated();
        OnAvatarParametersChanged();
    }

    private void RemoveSolders()
    {
        // Copied first because DisposeSoldier removes from the list being walked.
        List<Soldier> soldiersToDispose = new List<Soldier>(soldiers);
        foreach (Soldier soldier in soldiersToDispose)
        {
            DisposeSoldier(soldier);
        }
    }

    private void RepairSkills()
    {
        foreach (BrokenSkill skill in brokenSkills)
        {
            // Slot indexes from ArsenalSlotsStartIndex upward belong to the arsenal; lower ones
            // belong to the soldier named by SoldierId, who must still be in the army.
            if (skill.Skill.SlotIndex >= Constants.ArsenalSlotsStartIndex)
            {
                this.Arsenal.RepairSkillInSlot(skill.Skill.SlotIndex);
            }
            else
            {
                var soldier = GetSoldier(skill.SoldierId);
                soldier.RepairSkillInSlot(skill.Skill.SlotIndex);
            }
        }
    }

    private void LogSkillRepair(SkillSlot skillSlot, int skillPoints, bool adRepairType = false)
    {
        // Resources still hold the old balance here, so the difference is the cost; e.g. 12 before
        // and 9 after logs 3 spent. Callers must log before applying the new resources.
        int skillPointsSpent = Resources.SkillPoints - skillPoints;

        var configProvider = new GameConfigProvider();
        Dranera.PocketTroopers.Common.SkillRarity skillRarity = configProvider.GetSkillRarity(skillSlot.Skill.Name);

        if (skillPointsSpent > 0)
        {
            AnalyticLogger.LogStarsSpent(AnalyticLogger.StarsSpentReason.SkillRepair, skillPointsSpent);
        }

        AnalyticLogger.SkillRepairType repairType = adRepairType
            ? AnalyticLogger.SkillRepairType.Ad
            : (skillPointsSpent > 0 ? AnalyticLogger.SkillRepairType.Stars : AnalyticLogger.SkillRepairType.Coins);

        AnalyticLogger.LogSkillRepair(skillRarity, skillSlot.Skill.Name, repairType, skillPointsSpent);
    }

    #endregion

    #region Event handlers

    private void Arsenal_RepairSkillSucceded(SkillOperationEventArgs e)
    {
        // Arsenal repairs belong to no soldier, so -1 stands in as the soldier id.
        var brokenSkill = new BrokenSkill(-1, e.SkillSlot.Skill);
        this.LogSkillRepair(e.SkillSlot, e.SkillPoints);
        this.Resources.SetResources(e.Money, e.SkillPoints);
        this.OnSkillsRepaired(new[] { brokenSkill });
    }

    private void DeleteSoldier_Succeeded(ArmyEventArgs e)
    {
        this.resources.SetMoney(e.Money);
        UpdateArmy(e.Soldiers);
    }

    private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
    {
        Soldier soldier = GetSoldier(e.Soldier.Id);
        UpdateFightingSquadIndexes(this.ReadyFighters, soldier);
        this.OnSoldierStatusChanged(e);
    }

    private void Soldier_RepairSkillSucceded(RepairSkillOperationEventArgs e)
    {
        this.LogSkillRepair(e.SkillSlot, e.SkillPoints);
        // Set after LogSkillRepair, which needs the old balance to compute the spend.
        this.Resources.SetResources(e.Money, e.SkillPoints);

        var brokenSkill = new BrokenSkill(e.SoldierId, e.SkillSlot.Skill);
        this.OnSkillsRepaired(new[] { brokenSkill });
    }

    private void RepairSkillsWithAdsOperation_Succeeded(ApplyAdRewardEventArgs args)
    {
        // The ad reward is applied locally only after the server confirms; each skill is logged
        // with the current balance, so the spend is zero and the type is Ad.
        this.RepairSkills();
        this.adRewards.Store(args.AdRewards);

        foreach (var brokenSkill in this.brokenSkills)
        {
            this.LogSkillRepair(brokenSkill.Skill.SkillSlot, Resources.SkillPoints, true);
        }

        this.OnSkillsRepaired(this.brokenSkills);
    }

    private void ResetSoldierTraining_Succeeded(ResetTrainingsOperationEventArgs e)
    {
        // Measured before SetResources overwrites the balance; a free reset gives 0 and logs no
        // coin spend.
        int moneySpent = this.resources.Money.Real - e.Money.Real;

        this.resources.SetResources(e.Money, e.SkillPoints);
        FreeTrainingResetsCount = e.ArmyFreeTrainingResetsCount;

        Soldier soldier = GetSoldier(e.SoldierData.Id);

        // Logged before soldier.Update, so NextTrainingNumber reflects the state before the reset.
        AnalyticLogger.LogTrainingsReset(moneySpent, soldier.NextTrainingNumber);

        if (moneySpent > 0)
        {
            AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.TrainingReset, moneySpent);
        }

        soldier.Update(e.SoldierData);

        this.OnSoldierTrainingsReset(soldier);
    }

    #endregion

    #region Events handling

    private void OnSkillsRepaired(IEnumerable<BrokenSkill> repairedSkills)
    {
        // The delegate is copied to a local so that an unsubscribe between the check and the call
        // cannot leave it null; the same pattern is used by every raiser below.
        Action<IEnumerable<BrokenSkill>> skillsRepaired = SkillsRepaired;
        if (skillsRepaired != null)
        {
            skillsRepaired(repairedSkills);
        }
    }

    private void OnSoldierStatusChanged(SoldierStateChangedEventArgs e)
    {
        Action<SoldierStateChangedEventArgs> soldierStatusChanged = SoldierStatusChanged;
        if (soldierStatusChanged != null)
        {
            soldierStatusChanged(e);
        }
    }

    private void OnSoldierRecruited(Soldier soldier)
    {
        Action<Soldier> soldierRecruited = SoldierRecruited;
        if (soldierRecruited != null)
        {
            soldierRecruited(soldier);
        }
    }

    private void OnSoldierDeleted()
    {
        Action soldierDeleted = SoldierDeleted;
        if (soldierDeleted != null)
        {
            soldierDeleted();
        }
    }

    private void OnAvatarParametersChanged()
    {
        Action avatarParametersChanged = AvatarParametersChanged;
        if (avatarParametersChanged != null)
        {
            avatarParametersChanged();
        }
    }

    private void OnArmyUpdated()
    {
        Action updated = Updated;
        if (updated != null)
        {
            updated();
        }
    }

    private void OnSoldierTrainingsReset(Soldier soldier)
    {
        Action<Soldier> soldierTrainingsReseted = this.SoldierTrainingsReseted;
        if (soldierTrainingsReseted != null)
        {
            soldierTrainingsReseted(soldier);
        }
    }

    #endregion
}
