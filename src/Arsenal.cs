/*
 * Keeps the client-side arsenal: a SkillsCollection of skill slots rebuilt from server
 * ArsenalData, and a list of slot indices holding skills the player has not yet seen, stored in
 * player prefs. Skill actions such as level up, paid or free repair, selling and unlocking extra
 * slots go out as operations from the army component. Their success handlers apply the returned
 * slot or profile data to the collection or player and then raise the matching event. UpdateData
 * compares incoming slots with the current collection before replacing it, and that comparison is
 * how new arrivals are found. Level, MaxLevel and the lock state are read from the headquarters on
 * every access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Networking.Data;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;

public sealed class Arsenal : ISkillsCollectionOwner
{
    private readonly Player player;
    private readonly IArmyComponent armyComponent;
    private readonly SkillsCollection skillsCollection;
    private readonly Headquarters headquarters;

    /// <summary>
    /// Used only to turn the new-skills index list to and from the string kept under the
    /// "ArsenalNewSkills" pref key.
    /// </summary>
    private readonly JSONSerializer serializer = new JSONSerializer();

    /// <summary>
    /// False until the first UpdateData and again after a profile change; while false, incoming
    /// slots are not checked for new arrivals.
    /// </summary>
    private bool isInitialized;

    public Arsenal(Player player, IArmyComponent armyComponent, Headquarters hq)
    {
        this.armyComponent = armyComponent;
        this.player = player;

        skillsCollection = new SkillsCollection();
        headquarters = hq;
    }

    public event Action Updated;
    public event Action NewSkillsCountChanged;

    public event Action<ArsenalExtraSlotsUnlockedEventArgs> ArsenalExtraSlotsUnlocked;
    public event Action<SkillOperationEventArgs> LevelUpSkillSucceded;
    public event Action<SkillOperationEventArgs> RepairSkillSucceded;
    public event Action<SkillSlot> SkillPurchased;
    public event Action SkillSold;

    /// <summary>
    /// Forwards subscriptions straight to the collection's Changed event, so subscribers are
    /// notified by the collection itself and not by Arsenal.
    /// </summary>
    public event Action SkillsCollectionChanged
    {
        add { SkillsCollection.Changed += value; }
        remove { SkillsCollection.Changed -= value; }
    }

    public int Level
    {
        get { return headquarters.GetArsenalLevel(); }
    }

    public int MaxLevel
    {
        get { return headquarters.GetArsenalMaxLevel(); }
    }

    public int FreeSlotsCount { get; private set; }

    public int UnlockedSlotsCount
    {
        get { return SkillsCollection.SkillSlots.Count(); }
    }

    public bool IsLocked
    {
        get { return headquarters.IsArsenalLocked; }
    }

    public bool HasEmptySlots
    {
        get { return SkillsCollection.SkillSlots.Any(slot => slot.IsEmpty); }
    }

    /// <summary>
    /// The getter reads and deserializes the pref on every access, so each read returns a fresh
    /// list that callers may modify without affecting the stored value.
    /// </summary>
    public List<int> NewSkills
    {
        get { return GetNewSkillsFromPrefs(); }

        private set
        {
            // Only a change in count is saved and announced; a list of the same length as the
            // stored one is dropped, so removals and additions must change the length to persist.
            if (NewSkills.Count != value.Count)
            {
                SetNewSkillsToPrefs(value);
                OnNewSkillsCountChanged();
            }
        }
    }

    public bool IsUpgradeRequirementSatisfied
    {
        get
        {
            var improvement = headquarters.GetImprovement(RoomImprovementName.Arsenal);
            return improvement.UpgradeRequirement.IsConditionSatisfied;
        }
    }

    public ISkillsCollection SkillsCollection
    {
        get { return skillsCollection; }
    }

    public void LevelUpSkillRequest(int slotIndex)
    {
        var operation = armyComponent.LevelUpArsenalSkill(slotIndex);
        operation.Succeeded += LevelUpArsenalSkill_Succeeded;
        operation.Send();
    }

    public void MasterRepairRequest(int slotIndex)
    {
        var operation = armyComponent.PaidArsenalRepairSkill(slotIndex);
        operation.Succeeded += RepairSkill_Succeeded;
        operation.Send();
    }

    public void SelfRepairRequest(int slotIndex)
    {
        var operation = armyComponent.FreeArsenalRepairSkill(slotIndex);
        operation.Succeeded += RepairSkill_Succeeded;
        operation.Send();
    }

    public void SendSellSkillRequest(int slotIndex)
    {
        var operation = armyComponent.SellArsenalSkill(slotIndex);
        operation.Succeeded += SellSkillOperation_Succeded;
        operation.Send();
    }

    public bool TrySendBuySkillRequest(int slotIndex)
    {
        return false;
    }

    /// <summary>
    /// A profile change clears isInitialized, so the first data for a new profile fills the
    /// collection without marking any skill as new.
    /// </summary>
    public void UpdateData(ArsenalData arsenalData, bool profileChanged)
    {
        if (profileChanged)
        {
            isInitialized = false;
        }

        // This must run before skillsCollection.Update, because it compares the incoming slots
        // against the slots still held from the previous update.
        if (isInitialized)
        {
            UpdateNewSkills(arsenalData.OccupiedSlots.ToList());
        }

        var slotsInfo = CreateSlots(arsenalData);

        skillsCollection.Update(slotsInfo);
        FreeSlotsCount = arsenalData.FreeSlotsCount;
        isInitialized = true;
        OnUpdated();
    }

    public void UnlockArsenalExtraSlots()
    {
        var operation = armyComponent.UnlockArsenalExtraSlots();
        operation.Succeeded += UnlockArsenalExtraSlots_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Returns how many slots a single level adds, as the difference of the cumulative counts; if
    /// the headquarters reports 4 at level 1 and 6 at level 2, level 2 yields 2. Levels below 1
    /// yield 0.
    /// </summary>
    public int GetSlotCountAtLevel(int level)
    {
        if (level < 1)
        {
            return 0;
        }

        if (level == 1)
        {
            return headquarters.GetArsenalSlotCountAtLevel(level);
        }

        return headquarters.GetArsenalSlotCountAtLevel(level) - headquarters.GetArsenalSlotCountAtLevel(level - 1);
    }

    public void UpdateSkillSlot(SkillSlot skillSlot)
    {
        // An occupied slot is appended to NewSkills; since this always lengthens the list, the
        // count check in the setter lets it through and it is saved.
        if (!skillSlot.IsEmpty)
        {
            var newSkills = new List<int>(NewSkills) { skillSlot.Index };
            NewSkills = newSkills;
        }

        skillsCollection.UpdateSlot(skillSlot);
        OnUpdated();
    }

    public void ResetNewSkills()
    {
        NewSkills = new List<int>(0);
    }

    /// <summary>
    /// Clears the broken flag on the local skill, then passes the same slot to UpdateSkill, which
    /// finds its own slot, copies the values onto itself and raises Changed.
    /// </summary>
    public void RepairSkillInSlot(int slotIndex)
    {
        var slot = skillsCollection[slotIndex];
        slot.Skill.Update(false);
        skillsCollection.UpdateSkill(slot);
    }

    /// <summary>
    /// Enumerable.First throws InvalidOperationException when nothing matches; that exception is
    /// replaced here with one that explains how to check first.
    /// </summary>
    public int GetFirstEmptySlotIndex()
    {
        try
        {
            return SkillsCollection.SkillSlots.First(slot => slot.IsEmpty).Index;
        }
        catch (InvalidOperationException)
        {
            throw new InvalidOperationException("Arsenal doesn't have empty slot. Use 'HasEmptySlots' property to check.");
        }
    }

    private void UnlockArsenalExtraSlots_Succeeded(PlayerEventArgs e)
    {
        // The current money minus the money in the new profile is the amount this unlock cost,
        // which is logged before the profile is replaced.
        var newMoney = player.Resources.Money - e.PlayerProfileData.Money;
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.ArsenalExtraSlots, newMoney.Real);

        // Level is read before and after the player update so the event can carry both the old and
        // the new arsenal level.
        var oldLevel = Level;
        GameContext.Game.Player.Update(e.PlayerProfileData);
        var level = Level;
        OnArsenalExtraSlotsUnlocked(new ArsenalExtraSlotsUnlockedEventArgs(oldLevel, level));
    }

    private void RepairSkill_Succeeded(SkillOperationEventArgs e)
    {
        // The event is rebuilt around the collection's own slot, returned by UpdateSkill, so
        // listeners get the live slot, together with the money and skill points from the server.
        var updatedSkillSlot = skillsCollection.UpdateSkill(e.SkillSlot);
        OnRepairSkillSucceded(new SkillOperationEventArgs(updatedSkillSlot, e.Money, e.SkillPoints));
    }

    private void SellSkillOperation_Succeded(SkillOperationEventArgs e)
    {
        skillsCollection.UpdateSlot(e.SkillSlot);
        player.Resources.SetResources(e.Money, e.SkillPoints);
        OnSkillSold();
    }

    private void LevelUpArsenalSkill_Succeeded(SkillOperationEventArgs e)
    {
        skillsCollection.UpdateSkill(e.SkillSlot);
        OnLevelUpSkillSucceded(e);
    }

    /// <summary>
    /// Builds FreeSlotsCount plus occupied-count slots with consecutive indices from
    /// Constants.ArsenalSlotsStartIndex. For start S, two free slots and one occupied at S+1, the
    /// result is empty S, occupied S+1, empty S+2. Occupied slots are reused as given, and one
    /// whose index falls outside that range is left out.
    /// </summary>
    private List<SkillSlot> CreateSlots(ArsenalData arsenalData)
    {
        var slots = new List<SkillSlot>();
        var slotsCount = arsenalData.FreeSlotsCount + arsenalData.OccupiedSlots.Count();

        for (var i = 0; i < slotsCount; i++)
        {
            var slotIndex = Constants.ArsenalSlotsStartIndex + i;
            var occupiedSlot = arsenalData.OccupiedSlots.FirstOrDefault(slot => slot.Index == slotIndex);

            if (occupiedSlot == null)
            {
                occupiedSlot = new SkillSlot(slotIndex);
            }

            slots.Add(occupiedSlot);
        }

        return slots;
    }

    /// <summary>
    /// Drops each incoming slot whose index and skill (name, weight, broken flag) equal the current
    /// slot at that index, then appends the remaining indices to NewSkills. A changed weight or
    /// broken flag therefore counts as new, and an index already listed can be appended again.
    /// </summary>
    private void UpdateNewSkills(IList<SkillSlot> newSkills)
    {
        IList<SkillSlot> skillSlotsToRemove = new List<SkillSlot>();

        foreach (var el in SkillsCollection.SkillSlots)
        {
            for (var i = 0; i < newSkills.Count; i++)
            {
                var ns = newSkills[i];

                if (ns.Index == el.Index && ns.Skill.Equals(el.Skill))
                {
                    skillSlotsToRemove.Add(ns);
                    break;
                }
            }
        }

        for (var i = 0; i < skillSlotsToRemove.Count; i++)
        {
            var item = skillSlotsToRemove[i];
            newSkills.Remove(item);
        }

        var tmpList = new List<int>(NewSkills);
        tmpList.AddRange(newSkills.Select(s => s.Index));

        NewSkills = tmpList;
    }

    private List<int> GetNewSkillsFromPrefs()
    {
        // A missing or empty pref and a null result from the serializer both produce an empty
        // list.
        var prefString = AuthorizedPlayerPrefs.GetString("ArsenalNewSkills", string.Empty);

        if (!string.IsNullOrEmpty(prefString))
        {
            var newArrivals = DeserializeNewArrivalsList(prefString);

            if (newArrivals != null)
            {
                return newArrivals;
            }
        }

        return new List<int>();
    }

    private List<int> DeserializeNewArrivalsList(string newSkillsListSerialized)
    {
        try
        {
            return serializer.Deserialize<List<int>>(newSkillsListSerialized);
        }
        catch (SerializationException ex)
        {
            Logger.LogError(string.Format("Exception while deserializing the list of arsenal new skills: {0}", ex.Message));
            return new List<int>();
        }
    }

    private void SetNewSkillsToPrefs(List<int> newSkills)
    {
        try
        {
            // A serialization failure is only logged, and the setter still raises
            // NewSkillsCountChanged afterwards.
            AuthorizedPlayerPrefs.SetString("ArsenalNewSkills", serializer.Serialize(newSkills));
        }
        catch (SerializationException ex)
        {
            Logger.LogError(string.Format("Exception while serializing the list of arsenal new skills: {0}", ex.Message));
        }
    }

    private void OnLevelUpSkillSucceded(SkillOperationEventArgs e)
    {
        // Copying the delegate to a local before the null check keeps it from turning null between
        // the check and the call if a handler unsubscribes meanwhile; the other raise methods
        // follow the same pattern.
        Action<SkillOperationEventArgs> handler = LevelUpSkillSucceded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnRepairSkillSucceded(SkillOperationEventArgs e)
    {
        var handler = RepairSkillSucceded;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnSkillSold()
    {
        var handler = SkillSold;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnArsenalExtraSlotsUnlocked(ArsenalExtraSlotsUnlockedEventArgs e)
    {
        var handler = ArsenalExtraSlotsUnlocked;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnUpdated()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnNewSkillsCountChanged()
    {
        var handler = NewSkillsCountChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
