using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// Skills won that did not fit into the arsenal: each waits here for a while, until the player
/// moves it into a free arsenal slot or it expires.
/// </summary>
public sealed class SkillTemporaryStorage : IHasRunnables
{
    private readonly Arsenal arsenal;

    private readonly IArmyComponent armyComponent;

    private List<TemporaryItem<Skill>> skills = new List<TemporaryItem<Skill>>();

    public SkillTemporaryStorage(Arsenal arsenal, IArmyComponent armyComponent)
    {
        this.arsenal = arsenal;
        this.armyComponent = armyComponent;
    }

    /// <summary>
    /// Occurs when a skill expired and left the storage.
    /// </summary>
    public event Action<TemporaryItem<Skill>> ItemExpired;

    /// <summary>
    /// Occurs when a skill was moved into the arsenal.
    /// </summary>
    public event Action SkillCollected;

    /// <summary>
    /// Occurs when the storage got a new collection.
    /// </summary>
    public event Action StorageUpdated;

    /// <summary>
    /// Gets the skills waiting in the storage.
    /// </summary>
    public IEnumerable<TemporaryItem<Skill>> Skills
    {
        get { return this.skills; }
    }

    public int SkillsCount
    {
        get { return this.skills.Count; }
    }

    /// <summary>
    /// Replaces the skills with the server's.
    /// </summary>
    public void UpdateCollection(IEnumerable<TemporaryItem<Skill>> temporarySkills)
    {
        foreach (var item in this.skills)
        {
            item.ProcessCompleted -= this.Item_ProcessCompleted;
        }

        this.skills = temporarySkills != null ? temporarySkills.ToList() : new List<TemporaryItem<Skill>>();
        foreach (var item in this.skills)
        {
            item.ProcessCompleted += this.Item_ProcessCompleted;
        }

        this.OnEvent(this.StorageUpdated);
    }

    /// <summary>
    /// Gets the skill that expires first, or null when the storage is empty.
    /// </summary>
    public ITimer GetFirstExpiringItem()
    {
        return this.skills.OrderBy(item => item.TimeRemaining).FirstOrDefault();
    }

    /// <summary>
    /// Moves a skill into the arsenal when the arsenal is built and has a free slot.
    /// </summary>
    public CollectTemporarySkillResult TryCollectSkill(TemporaryItem<Skill> temporarySkill)
    {
        if (this.arsenal.IsLocked)
        {
            return CollectTemporarySkillResult.ArsenalIslocked;
        }

        if (!this.arsenal.HasEmptySlots)
        {
            return CollectTemporarySkillResult.NotEnoughSpaceInArsenal;
        }

        var index = this.skills.IndexOf(temporarySkill);
        if (index < 0)
        {
            throw new ArgumentException("The skill is not in the temporary storage.", "temporarySkill");
        }

        // The skill leaves the storage at once; the arsenal gets the slot the server fills.
        temporarySkill.ProcessCompleted -= this.Item_ProcessCompleted;
        this.skills.RemoveAt(index);
        var operation = this.armyComponent.CollectArsenalTemporarySkill(index);
        operation.Succeeded += this.CollectOperation_Succeeded;
        operation.Send();
        return CollectTemporarySkillResult.Ok;
    }

    public IEnumerable<IRunnable> GetRunnables()
    {
        return this.skills.Cast<IRunnable>().ToList();
    }

    private void CollectOperation_Succeeded(SkillSlotOperationEventArgs e)
    {
        this.arsenal.UpdateSkillSlot(e.SkillSlot);
        this.OnEvent(this.SkillCollected);
    }

    private void Item_ProcessCompleted(Runnable runnable)
    {
        var item = (TemporaryItem<Skill>)runnable;
        item.ProcessCompleted -= this.Item_ProcessCompleted;
        this.skills.Remove(item);
        var handler = this.ItemExpired;
        if (handler != null)
        {
            handler(item);
        }
    }

    private void OnEvent(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
