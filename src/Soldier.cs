using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Logic;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common.Utils;
using Dranera.PocketTroopers.Unity.Scheduler;
using Dranera.Unity.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;

/// <summary>
/// Client-side soldier model. Stat changes come from server responses, except fighter status and
/// free training, which are applied locally before the request is sent.
/// </summary>
public sealed class Soldier : ISoldier, ISoldierBasicParametersContainer, ISoldierIdentityContainer, ISoldierSkillsContainer, ISoldierStatusContainer, ISkillsCollectionOwner, IHasRunnables
{
    private readonly IList<IRunnable> runnablesCache = new List<IRunnable>();

    private readonly ISoldierComponent soldierComponent;
    private readonly ISoldierConfiguration configuration;
    private readonly SkillsCollection skillsCollection;
    private readonly PlayerResources resources;

    private readonly int id;

    private WeaponName equippedWeapon;
    private Wound wound;
    private Training training;
    private int experience;

    private SoldierStatus status;
    private bool isFighter;

    /// <summary>Initializes a new <see cref="Soldier"/> instance.</summary>
    public Soldier(SoldierData data, ISoldierComponent soldierComponent, PlayerResources resources, ISoldierConfiguration configuration)
    {
        this.resources = resources;
        this.soldierComponent = soldierComponent;
        this.configuration = configuration;
        // The Changed handler is attached before SetSoldierData so the first skills update already
        // sets EquippedWeapon and raises WeaponEquipped.
        skillsCollection = new SkillsCollection();
        skillsCollection.Changed += SkillsCollection_Changed;
        // The id is assigned before SetSoldierData because that method checks data.Id against Id
        // and throws on a mismatch.
        id = data.Id;
        SetSoldierData(data);
    }

    /// <summary>Occurs when the soldier is equipped with a weapon.</summary>
    public event Action<WeaponName> WeaponEquipped;

    /// <summary>Occurs when a new skill is purchased.</summary>
    public event Action<SkillSlot> SkillPurchased;

    /// <summary>Occurs when a new skill is sold.</summary>
    public event Action SkillSold;

    /// <summary>Occurs when a new skill is merged.</summary>
    public event Action<SkillMergeEventArgs> SkillMerged
    {
        add { skillsCollection.SkillMerged += value; }
        remove { skillsCollection.SkillMerged -= value; }
    }

    /// <summary>Occurs when skills in soldiers collection changed.</summary>
    public event Action SkillsCollectionChanged
    {
        add { skillsCollection.Changed += value; }
        remove { skillsCollection.Changed -= value; }
    }

    /// <summary>Occurs when skill is equipped.</summary>
    public event Action SkillEquipped
    {
        add { skillsCollection.SkillEquipped += value; }
        remove { skillsCollection.SkillEquipped -= value; }
    }

    /// <summary>Occurs when the soldier's status (e.g. the <see cref="FreeTrainingsCount"/>) was changed.</summary>
    public event Action<SoldierStateChangedEventArgs> StatusChanged;

    /// <summary>Occurs when the soldier data has been updated also.</summary>
    public event Action<Soldier> Updated;

    /// <summary>Occurs after the request to repair soldier skill has succeeded.</summary>
    public event Action<RepairSkillOperationEventArgs> RepairSkillSucceded;

    /// <summary>Occurs after the request to level up skill has been performed.</summary>
    public event Action<SkillOperationEventArgs> LevelUpSkillSucceded;
    
    /// <summary>Occurs after free soldier training has been used.</summary>
    public event Action<Soldier> FreeTrainingUsed;

    /// <inheritdoc />
    public IEnumerable<IRunnable> GetRunnables()
    {
        // The same list instance is cleared and reused on every call, so callers must not hold the
        // returned sequence across calls.
        runnablesCache.Clear();
        // A wound named W0000 counts as no wound and is not ticked.
        if (Wound.Name != WoundName.W0000)
        {
            runnablesCache.Add(Wound);
        }
        if (Training.IsActive)
        {
            runnablesCache.Add(Training);
        }
        return runnablesCache;
    }

    /// <summary>Gets the soldier id.</summary>
    public int Id
    {
        get { return id; }
    }

    /// <summary>Gets the soldier full name (e.g. Special Name Surname).</summary>
    public FullName FullName { get; set; }

    /// <summary>Gets the class of soldier.</summary>
    public SoldierClass Class { get; private set; }

    /// <summary>Gets the soldier genome.</summary>
    public Genome Genome { get; private set; }

    /// <summary>Gets the soldier level.</summary>
    public int Level
    {
        get { return configuration.GetLevel(Experience); }
    }

    /// <summary>Gets the soldier experience.</summary>
    public int Experience
    {
        get { return experience; }
        private set
        {
            // The level is read before the assignment so a level increase can be detected. The
            // oldLevel > 0 check skips the first load from SoldierData, which starts from zero
            // experience.
            var oldLevel = Level;
            experience = value;
            if (oldLevel > 0 && oldLevel < Level)
            {
                AnalyticLogger.LogLevelUp(Class, Level);
            }
        }
    }

    /// <summary>Gets the Accuracy.</summary>
    public int Accuracy { get; private set; }  

    /// <summary>Gets the Attack.</summary>
    public int Attack { get; private set; }

    /// <summary>Gets the Defense.</summary>
    public int Defense { get; private set; }

    /// <summary>Gets the Health</summary>
    public int HealthPoints { get; private set; }

    /// <summary>Gets the next training number.</summary>
    public int NextTrainingNumber
    {
        get { return training.NextTrainingLevel; }
    }

    /// <summary>Gets the soldier's equipped weapon.</summary>
    public WeaponName EquippedWeapon
    {
        get { return equippedWeapon; }
        private set
        {
            // The event fires only on a real change, so repeated skill updates with the same
            // preferred weapon stay silent.
            if (equippedWeapon != value)
            {
                equippedWeapon = value;
                OnWeaponEquipped(equippedWeapon);
            }
        }
    }

    /// <summary>Gets the soldier's active skill slots.</summary>
    public IList<ActiveSkillSlot> ActiveSkillSlots
    {
        get
        {
            var skillSlots = new List<ActiveSkillSlot>();
            foreach (var slot in SkillsCollection.SkillSlots)
            {
                var typedSlot = slot as ActiveSkillSlot;
                if (typedSlot != null)
                {
                    skillSlots.Add(typedSlot);
                }
            }

            return skillSlots;
        }
    }

    /// <summary>Gets the soldier's active skill.</summary>
    public Skill[] ActiveSkills
    {
        get { return ActiveSkillSlots.Select(slot => slot.Skill).ToArray(); }
    }

    /// <summary>Gets the soldier's passive skill slots.</summary>
    public List<SkillSlot> PassiveSkillSlots
    {
        get
        {
            var skillSlots = new List<SkillSlot>();
            foreach (var slot in SkillsCollection.SkillSlots)
            {
                if (!(slot is ActiveSkillSlot))
                {
                    skillSlots.Add(slot);
                }
            }

            return skillSlots;
        }
    }

    /// <summary>Gets a value indicating whether exists any broken active skill.</summary>
    public bool HasBrokenActiveSkills
    {
        get
        {
            // ActiveSkillSlots builds a new list on every access, so this loop rebuilds it twice
            // per iteration.
            for (int i = 0; i < ActiveSkillSlots.Count; i++)
            {
                var slot = ActiveSkillSlots[i];

                if (!slot.IsEmpty && slot.Skill.IsBroken)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>Gets the soldier unlocked skills collection.</summary>
    public ISkillsCollection SkillsCollection
    {
        get { return skillsCollection; }
    }

    /// <summary>Gets the fighting squad index.</summary>
    public int FightingSquadIndex { get; set; }

    /// <summary>Gets the soldier status of wound.</summary>
    public Wound Wound
    {
        get { return wound; }

        private set
        {
            // Each assignment subscribes the handler on the new wound. A Wound object assigned
            // twice would call Wound_Healed twice when it completes.
            wound = value;

            wound.ProcessCompleted += Wound_Healed;
        }
    }

    /// <summary>Gets the soldier status of training process.</summary>
    public Training Training
    {
        get { return training; }
        private set
        {
            // The same rule applies as for Wound: one subscription per assignment, so healing and
            // training sync requests are sent once per completed object.
            training = value;
            training.ProcessCompleted += Training_Finished;
        }
    }

    /// <summary>Gets the soldier state (ready or in barrack).</summary>
    public SoldierState State
    {
        get { return status.ToSoldierState(isFighter); }
    }

    /// <summary>Gets the number of free training attempts.</summary>
    public int FreeTrainingsCount { get; private set; }

    /// <summary>Gets a value indicating whether there is any free trainings remained.</summary>
    public bool HasFreeTrainings
    {
        get { return FreeTrainingsCount > 0; }
    }

    /// <summary>Gets the number of free training resets.</summary>
    public int FreeTrainingResetsCount { get; private set; }

    /// <summary>Gets the total number of missions the soldier has successfully completed.</summary>
    public int MissionsCount { get; private set; }

    /// <summary>Gets the number of killed enemies.</summary>
    public int KillsCount { get; private set; }

    /// <summary>Sends a request to the server to buy a new skill into the following <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">The index of slot.</param>
    /// <returns>Returns false if request hasn't been sent.</returns>
    public bool TrySendBuySkillRequest(int slotIndex)
    {
        bool requestSent = false;
        // A purchase is attempted only for an empty slot. Otherwise nothing is sent and false is
        // returned.
        if (skillsCollection.IsSlotEmpty(slotIndex))
        {
            var asyncBuySkillOperation = soldierComponent.BuySoldierSkill(Id, slotIndex);
            // The handler is attached before Send so that an immediate success is not missed.
            asyncBuySkillOperation.Succeeded += BuySkillOperation_Succeded;
            requestSent = asyncBuySkillOperation.Send();
            if (requestSent)
            {
                // The slot is locked and the skill points are deducted right away, but only if the
                // request went out. The Succeeded handler later overwrites the resources with the
                // server totals.
                skillsCollection.LockSlotWaitingForSkill(slotIndex);
                resources.AddSkillPoints(-configuration.NewSkillPrice);
            }
        }

        return requestSent;
    }

    /// <summary>Sends a request to the server to sell a skill at <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">The index of slot that skill will be sold from.</param>
    public void SendSellSkillRequest(int slotIndex)
    {
        var asyncOperation = soldierComponent.SellSoldierSkill(Id, slotIndex);
        asyncOperation.Succeeded += SellSkillOperation_Succeded;
        asyncOperation.Send();
    }

    /// <summary>Sends a request to the server send repair a skill at <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">The index of slot that skill will be repaired from.</param>
    public void SelfRepairRequest(int slotIndex)
    {
        var asyncOperation = soldierComponent.FreeRepairSoldierSkill(id, slotIndex);
        asyncOperation.Succeeded += RepairSoldierSkill_Succeeded;
        asyncOperation.Send();
    }

    /// <summary>Sends a request to the server send repair a skill at <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">The index of slot that skill will be repaired from.</param>
    public void MasterRepairRequest(int slotIndex)
    {
        var asyncOperation = soldierComponent.RepairSoldierSkill(id, slotIndex);
        asyncOperation.Succeeded += RepairSoldierSkill_Succeeded;
        asyncOperation.Send();
    }

    /// <summary>Sends a request to the server to level up a skill at <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">The index of slot that skill will be leveled up from.</param>
    public void LevelUpSkillRequest(int slotIndex)
    {
        var asyncOperation = soldierComponent.LevelUpSoldierSkill(id, slotIndex);
        asyncOperation.Succeeded += LevelUpSoldierSkill_Succeeded;
        asyncOperation.Send();
    }

    /// <summary>Sends a request to the server to change the soldier's status to 'LoadedIntoRocket' or 'InBarracks'.</summary>
    /// <param name="isFighter">Indicates whether the soldier is in squad or in barracks.</param>
    public void SendChangeFighterStatusRequest(bool isFighter)
    {
        // The state is changed and announced before the server answers, and the request has no
        // success handler. The local value therefore stands unless a later update from the server
        // replaces it.
        this.isFighter = isFighter;
        var eventArgs = new SoldierStateChangedEventArgs(this, State);
        OnStatusChanged(eventArgs);

        var asyncRequest = soldierComponent.ChangeSoldierFighterStatus(Id, isFighter);
        asyncRequest.Send();
    }

    /// <summary>Sends a request to the server to change the soldier's status to 'LoadedIntoRocket' or 'InBarracks'.</summary>
    public void SendChangeFighterStatusRequest()
    {
        // This overload toggles the current value, so two calls in a row return the soldier to
        // where it started.
        isFighter = !isFighter;
        var eventArgs = new SoldierStateChangedEventArgs(this, State);
        OnStatusChanged(eventArgs);

        var asyncRequest = soldierComponent.ChangeSoldierFighterStatus(Id, isFighter);
        asyncRequest.Send();
    }

    /// <summary>Sends a request to the server to complete the healing operation.</summary>
    public void SendCompleteHealingRequest()
    {
        var asyncRequest = soldierComponent.CompleteSoldierHealing(Id);
        asyncRequest.Succeeded += CompleteHealing_Succeeded;
        asyncRequest.Send();
    }

    /// <summary>Sends a request to the server to complete the training operation.</summary>
    public void SendCompleteTrainingRequest()
    {
        var asyncRequest = soldierComponent.CompleteSoldierTraining(Id);
        asyncRequest.Succeeded += CompleteTraining_Succeeded;
        asyncRequest.Send();
    }
    
    /// <summary>Sends a request to the server to increase soldier's properties.</summary>
    public void TrainSoldier(IDictionary<BaseParameter, int> parametersDistribution)
    {
        // Free trainings are used first. Paid training runs only when FreeTrainingsCount is zero
        // or below.
        if (HasFreeTrainings)
        {
            UseSoldierFreeTraining(parametersDistribution);
        }
        else
        {
            TrainSoldierForMoney(parametersDistribution);
        }
    }

    /// <summary>Updates soldier with the soldier data.</summary>
    /// <param name="data">The new soldier data.</param>
    public void Update(SoldierData data)
    {
        SetSoldierData(data);
        OnSoldierUpdated(this);
    }

    /// <summary>Gets the soldier's parameter value.</summary>
    /// <param name="parameter">The base parameter.</param>
    /// <returns>Returns the soldier's parameter value.</returns>
    public int GetParameterValue(BaseParameter parameter)
    {
        switch (parameter)
        {
            case BaseParameter.HP:
                {
                    return HealthPoints;
                }
            case BaseParameter.Attack:
                {
                    return Attack;
                }
            case BaseParameter.Defense:
                {
                    return Defense;
                }
            case BaseParameter.Accuracy:
                {
                    return Accuracy;
                }
            default:
                throw new ArgumentException(string.Format("There is no basic soldier's parameter {0}", parameter));
        }
    }

    /// <summary>Repairs skill at <paramref name="slotIndex"/>.</summary>
    /// <param name="slotIndex">Soldier's skill slot index.</param>
    public void RepairSkillInSlot(int slotIndex)
    {
        var slot = skillsCollection[slotIndex];
        // The skill is marked as not broken locally, without a server request.
        slot.Skill.Update(false);
        skillsCollection.UpdateSkill(slot);
    }

    private static void LogSkillPurchase()
    {
        // The price logged is the configured price at log time, not an amount the server reported.
        var cfg = new GameConfigProvider();
        int price = cfg.NewSkillPrice;
        AnalyticLogger.LogSkillAdded();
        AnalyticLogger.LogStarsSpent(AnalyticLogger.StarsSpentReason.SkillAdd, price);
    }

    private void SetSoldierData(SoldierData data)
    {
        // Data for another soldier is rejected so one instance never takes on another soldier's
        // state.
        if (data.Id != Id)
        {
            throw new ArgumentException("Wrong data provided for soldier update.");
        }

        Class = data.Class;
        Genome = data.Genome;
        FullName = data.FullName;
        // Experience goes through its setter, so loading new data can log a level-up.
        Experience = data.Experience;
        MissionsCount = data.MissionsCount;
        KillsCount = data.KillsCount;
        UpdateSoldierStatusData(data);
        // The skills update comes last. Its Changed event recomputes the equipped weapon from the
        // new slots.
        skillsCollection.Update(data.SkillSlots);
    }

    private void UpdateSoldierStatusData(SoldierData data)
    {
        if (data.Id != Id)
        {
            throw new ArgumentException("Wrong data provided for soldier update.");
        }

        status = data.Status;
        isFighter = data.IsFighter;
        FightingSquadIndex = data.FightingSquadIndex;
        HealthPoints = data.HealthPoints;
        Accuracy = data.Accuracy;
        Attack = data.Attack;
        Defense = data.Defense;
        FreeTrainingsCount = data.FreeTrainingsCount;
        FreeTrainingResetsCount = data.FreeTrainingResetsCount;
        // New Wound and Training objects replace the old ones and get fresh completion
        // subscriptions. The old handlers are not removed.
        Wound = data.Wound;
        Training = data.Training;
    }

    private void UseSoldierFreeTraining(IDictionary<BaseParameter, int> parametersDistribution)
    {
        // The stats are applied before the request is sent, and the request has no success
        // handler.
        ApplyFreeTrainingAttempt(parametersDistribution);

        var asyncOperation = soldierComponent.UseSoldierFreeTraining(Id, parametersDistribution);
        asyncOperation.Send();
    }

    private void TrainSoldierForMoney(IDictionary<BaseParameter, int> parametersDistribution)
    {
        var asyncOperation = soldierComponent.TrainSoldier(Id, parametersDistribution);
        asyncOperation.Succeeded += TrainSoldierRequest_Succeeded;
        asyncOperation.Send();
    }

    private void HandleSoldierStatusUpdate(SoldierOperationEventArgs e)
    {
        // The state is captured before the update, so StatusChanged receives the previous state
        // and listeners can compare it.
        var prevState = State;

        // The resource totals from the server replace the local ones rather than being added to
        // them.
        resources.SetResources(e.Money, e.SkillPoints);
        UpdateSoldierStatusData(e.SoldierData);
        var eventArgs = new SoldierStateChangedEventArgs(this, prevState);
        OnStatusChanged(eventArgs);
    }

    private void ApplyFreeTrainingAttempt(IDictionary<BaseParameter, int> parametersDistribution)
    {
        // The dictionary indexer throws KeyNotFoundException if any of the four parameters is
        // missing, so the caller must supply all four, even as zero.
        HealthPoints += parametersDistribution[BaseParameter.HP];
        Attack += parametersDistribution[BaseParameter.Attack];
        Accuracy += parametersDistribution[BaseParameter.Accuracy];
        Defense += parametersDistribution[BaseParameter.Defense];
        FreeTrainingsCount--;
        Training.ParametersDistribution = parametersDistribution;
        Training.CurrentTrainingLevel++;
        OnFreeTrainingUsed();
    }

    private void Wound_Healed(Runnable sender)
    {
        // When the local timer ends, the server is asked to confirm before the stats are
        // refreshed.
        var asyncSynchronizeRequest = soldierComponent.SynchronizeSoldierHealing(Id);
        asyncSynchronizeRequest.Succeeded += SynchronizeHealing_Succeeded;
        asyncSynchronizeRequest.Send();
    }

    private void Training_Finished(Runnable sender)
    {
        var asyncSynchronizeRequest = soldierComponent.SynchronizeSoldierTraining(Id);
        asyncSynchronizeRequest.Succeeded += SynchronizeTraining_Succeeded;
        asyncSynchronizeRequest.Send();
    }

    private void SkillsCollection_Changed()
    {
        EquippedWeapon = SoldierUtils.GetPreferredWeaponFromSkillSlots(skillsCollection.SkillSlots);
    }

    private void RepairSoldierSkill_Succeeded(SkillOperationEventArgs e)
    {
        var skillSlot = skillsCollection.UpdateSkill(e.SkillSlot);
        OnRepairSkillSucceded(new RepairSkillOperationEventArgs(id, skillSlot, e.Money, e.SkillPoints));
    }

    private void LevelUpSoldierSkill_Succeeded(SkillOperationEventArgs e)
    {
        skillsCollection.UpdateSkill(e.SkillSlot);
        OnLevelUpSkillSucceded(e);
    }

    private void BuySkillOperation_Succeded(SkillOperationEventArgs e)
    {
        LogSkillPurchase();
        var skillSlot = skillsCollection.UpdateSlot(e.SkillSlot);
        resources.SetResources(e.Money, e.SkillPoints);
        OnSkillPurchased(skillSlot);
    }

    private void SellSkillOperation_Succeded(SkillOperationEventArgs e)
    {
        skillsCollection.UpdateSlot(e.SkillSlot);
        resources.SetResources(e.Money, e.SkillPoints);
        OnSkillSold();
    }

    private void TrainSoldierRequest_Succeeded(SoldierOperationEventArgs e)
    {
        // Spending is the difference between the local balance before the update and the server
        // balance. For example, 500 before and 300 after gives 200. The subtraction must therefore
        // come before HandleSoldierStatusUpdate replaces the resources.
        int cashSpent = resources.Money.Virtual - e.Money.Virtual;
        var cfg = new GameConfigProvider();
        // The player's daily cash income, rounded, is passed to the config when converting cash
        // into its real-currency price.
        int avgPlayerIncome = (int)Math.Round(GameContext.Game.Player.StrongBox.DayIncomeCash);
        int realCashCost = cfg.GetResourcePrice(PlayerResourceType.Cash, cashSpent, avgPlayerIncome).Real;
        AnalyticLogger.LogCashSpent(AnalyticLogger.CashSpentReason.Training, cashSpent, realCashCost);
        AnalyticLogger.LogStartTraining(Training.CurrentTrainingLevel, realCashCost);
        HandleSoldierStatusUpdate(e);
    }

    private void CompleteHealing_Succeeded(SoldierOperationEventArgs e)
    {
        // As with training, coins spent equal the old Real balance minus the new one, computed
        // before the resources are overwritten.
        int coinsSpent = resources.Money.Real - e.Money.Real;

        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.HealingSpeedup, coinsSpent);
        AnalyticLogger.LogSpeedUpPurchase(AnalyticLogger.SpeedupType.Healing, coinsSpent);

        HandleSoldierStatusUpdate(e);
    }

    private void CompleteTraining_Succeeded(SoldierOperationEventArgs e)
    {
        int coinsSpent = resources.Money.Real - e.Money.Real;

        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.TrainingSpeedup, coinsSpent);
        AnalyticLogger.LogSpeedUpPurchase(AnalyticLogger.SpeedupType.Training, coinsSpent);

        HandleSoldierStatusUpdate(e);
    }

    private void SynchronizeHealing_Succeeded(SoldierOperationEventArgs e)
    {
        HandleSoldierStatusUpdate(e);
    }

    private void SynchronizeTraining_Succeeded(SoldierOperationEventArgs e)
    {
        HandleSoldierStatusUpdate(e);
    }

    /// <summary>Raises the <see cref="RepairSkillSucceded"/> event.</summary>
    /// <param name="e">the event data.</param>
    private void OnRepairSkillSucceded(RepairSkillOperationEventArgs e)
    {
        // The delegate is copied to a local first so a handler removed in between cannot cause a
        // null call.
        var handler = RepairSkillSucceded;
        if (handler != null)
        {
            handler(e);
        }
    }

    /// <summary>Raises the <see cref="LevelUpSkillSucceded"/> event.</summary>
    /// <param name="e">the event data.</param>
    private void OnLevelUpSkillSucceded(SkillOperationEventArgs e)
    {
        var handler = LevelUpSkillSucceded;
        if (handler != null)
        {
            handler(e);
        }
    }

    /// <summary>Raises the <see cref="WeaponEquipped"/> event.</summary>
    private void OnWeaponEquipped(WeaponName weapon)
    {
        var handler = WeaponEquipped;
        if (handler != null)
        {
            handler(weapon);
        }
    }

    /// <summary>Raises the <see cref="SkillPurchased"/> event.</summary>
    /// <param name="skillSlot">New skill slot.</param>
    private void OnSkillPurchased(SkillSlot skillSlot)
    {
        var handler = SkillPurchased;
        if (handler != null)
        {
            handler(skillSlot);
        }
    }

    /// <summary>Raises the <see cref="SkillSold"/> event.</summary>
    private void OnSkillSold()
    {
        var handler = SkillSold;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>Raises the <see cref="StatusChanged"/> event.</summary>
    /// <param name="e">Additional event arguments.</param>
    private void OnStatusChanged(SoldierStateChangedEventArgs e)
    {
        var handler = StatusChanged;
        if (handler != null)
        {
            handler(e);
        }
    }

    /// <summary>Raises the <see cref="Updated"/> event.</summary>
    /// <param name="soldier">The updated soldier instance.</param>
    private void OnSoldierUpdated(Soldier soldier)
    {
        var handler = Updated;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    /// <summary>Raises the <see cref="FreeTrainingUsed"/> event.</summary>
    private void OnFreeTrainingUsed()
    {
        var handler = FreeTrainingUsed;
        if (handler != null)
        {
            handler(this);
        }
    }
}
