using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.PocketTroopers.Common;

using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Shows <a cref="SkillSlot"/> objects which can be rows of 4 skills in a slot.
/// </summary>
public sealed class ArsenalGridView : RowGridView
{
    /// <summary>
    /// The reference to grid that contains slots with skills.
    /// </summary>
    [SerializeField]
    [Tooltip("The reference to grid that contains slots with skills.")]
    private UIGrid content;

    /// <summary>
    /// The reference to pool that contains row objects.
    /// </summary>
    [SerializeField]
    [Tooltip("The reference to pool that contains row objects.")]
    private ArsenalRowPool rowPool;

    /// <summary>
    /// The reference to skill slot settings.
    /// </summary>
    [SerializeField]
    [Tooltip("The reference to skill slot settings.")]
    private SkillSlotSettings skillSlotSettings;

    /// <summary>
    /// The reference to clipping content panel.
    /// </summary>
    [SerializeField]
    [Tooltip("The reference to clipping content panel.")]
    private UIPanel clippingPanel;

    private int lockedRows;
    private int unlockedRows;
    private List<ArsenalRowView> rowViews = new List<ArsenalRowView>();

    /// <summary>
    /// Gets a list of skill views.
    /// </summary>
    public List<SkillView> SkillViews
    {
        get
        {
            var allSkillViews = new List<SkillView>();

            foreach (ArsenalRowView rowView in this.rowViews)
            {
                allSkillViews.AddRange(rowView.SkillViews);
            }

            return allSkillViews;
        }
    }

    /// <summary>
    /// Occurs when skill views were updated.
    /// </summary>
    public event Action SkillViewsUpdated;

    /// <inheritdoc/>
    public override int RowsCount
    {
        get { return this.lockedRows + this.unlockedRows; }
    }

    /// <inheritdoc/>
    public override float CellWidth
    {
        get { return this.content.cellWidth; }
    }

    /// <inheritdoc/>
    public override float ContentWidth
    {
        get { return this.clippingPanel.width; }
    }

    private void OnEnable()
    {
        content.Reposition();
    }

    /// <summary>
    /// Setups view basing on provided arsenal entity.
    /// </summary>
    /// <param name="arsenal">The <see cref="Arsenal"/> object.</param>
    /// <param name="skillsCollectionsFacade">An <see cref="SkillsCollectionsFacade"/> object.</param>
    public void Setup(Arsenal arsenal, SkillsCollectionsFacade skillsCollectionsFacade)
    {
        Setup(arsenal, skillsCollectionsFacade.SoldierClass, skillsCollectionsFacade.SoldierLevel);
    }

    /// <summary>
    /// Setups view basing on provided arsenal entity.
    /// </summary>
    /// <param name="arsenal">The <see cref="Arsenal"/> object.</param>
    public void Setup(Arsenal arsenal)
    {
        Setup(arsenal, null, null);
    }

    /// <summary>
    /// Tries to get a transform of skill view at specific position.
    /// </summary>
    /// <param name="slotIndex">Index of skill slot.</param>
    /// <param name="slotViewTransform">Transform of slot view.</param>
    /// <returns>True if found slot result; otherwise false.</returns>
    public bool TryGetSkillSlotViewTransform(int slotIndex, out Transform slotViewTransform)
    {
        var slotView = GetSkillViewSlotView(slotIndex);
        // A destroyed or missing view counts as not found through the Unity bool conversion.
        slotViewTransform = slotView ? slotView.transform : null;

        return slotView;
    }

    /// <summary>
    /// Adds a skill view to specific slot.
    /// </summary>
    /// <param name="skillView"><see cref="SkillView"/>.</param>
    public void AddSkillView(SkillView skillView)
    {
        var slotView = GetSkillViewSlotView(skillView.Skill.SlotIndex);

        if (slotView != null)
        {
            slotView.SetSkillView(skillView);
        }
        else
        {
            Logger.LogWarning(
                string.Format(
                    "Can't find Skill Slot with index {0} in arsenal grid view.",
                    skillView.Skill.SlotIndex),
                "SKILLS");
        }
    }

    /// <summary>
    /// Removes skill view from view and sets slot view to default state.
    /// </summary>
    /// <param name="skillView"><see cref="SkillView"/>.</param>
    public void RemoveSkillView(SkillView skillView)
    {
        var slotView = this.GetSkillViewSlotView(skillView);

        if (slotView != null)
        {
            slotView.RemoveSkillView();
        }
    }

    /// <summary>
    /// Tries to destroy a skill view to specific slot.
    /// </summary>
    /// <param name="skillView"><see cref="SkillView"/>.</param>
    /// <returns>True if destroyed; otherwise false.</returns>
    public bool TryDestroySkillView(SkillView skillView)
    {
        var slotView = GetSkillViewSlotView(skillView);

        if (slotView)
        {
            slotView.Clear();
        }

        return slotView;
    }

    /// <summary>
    /// Tries to show vfx for merge skill with specific skill slot.
    /// </summary>
    /// <param name="slotIndex">Index of skill slot.</param>
    /// <returns>True if works; otherwise false.</returns>
    public bool TryShowMergeSkillFX(int slotIndex)
    {
        var slotView = GetSkillViewSlotView(slotIndex);
        var isFXPrefabExists = slotView != null;
        if (isFXPrefabExists)
        {
            // A new effect object is made at the slot each call and is not tracked here.
            var mergeFXObject = Instantiate(skillSlotSettings.SkillMergeFX) as GameObject;
            mergeFXObject.transform.position = slotView.transform.position;
        }

        return isFXPrefabExists;
    }

    /// <summary>
    /// Determines whether a slot with index exists.
    /// </summary>
    /// <param name="slotIndex">Index of skill slot.</param>
    /// <returns>True if exists; otherwise false.</returns>
    public bool HasSlotWithIndex(int slotIndex)
    {
        var slotView = GetSkillViewSlotView(slotIndex);
        return slotView != null;
    }

    private void Setup(Arsenal arsenal, SoldierClass? soldierClass, int? soldierLevel)
    {
        // Order matters: rows are counted, then created or pooled, then filled, then locked by
        // level; the later steps index rowViews by those counts.
        CountRows(arsenal);
        UpdateSlotRowsCount();
        UpdateUnlockedSlots(arsenal, soldierClass, soldierLevel);
        UpdateLockedSlots(arsenal);
        // Runs after the rows are filled, so new skills can find their slot views.
        HighlightNewSkills(arsenal);
    }

    private void CountRows(Arsenal arsenal)
    {
        // Four slots per row; leftover slots below a full row of four are not shown, e.g. 10
        // unlocked slots give 2 rows.
        this.unlockedRows = arsenal.UnlockedSlotsCount / 4;
        this.lockedRows = 0;
        // Each level above the current one adds its own rows as locked rows, up to MaxLevel.
        for (int level = arsenal.Level + 1; level <= arsenal.MaxLevel; level++)
        {
            var slotsCount = arsenal.GetSlotCountAtLevel(level);
            var rowsCount = slotsCount / 4;
            this.lockedRows += rowsCount;
        }
    }

    private void UpdateLockedSlots(Arsenal arsenal)
    {
        // Locked rows follow straight after the unlocked rows, in level order.
        var rowNumber = this.unlockedRows;

        for (int level = arsenal.Level + 1; level <= arsenal.MaxLevel; level++)
        {
            var slotsCount = arsenal.GetSlotCountAtLevel(level);
            var rowsCount = slotsCount / 4;

            for (int i = 0; i < rowsCount; i++)
            {
                var rowView = this.rowViews[rowNumber + i];
                // The row label names the level that unlocks it.
                rowView.Lock(level);
            }

            rowNumber += rowsCount;
        }
    }

    private void UpdateSlotRowsCount()
    {
        int count = lockedRows + unlockedRows;
        var listLength = this.rowViews.Count;
        // Rows are added or returned to the pool only at the end, so earlier rows keep their place
        // and contents.
        if (listLength < count)
        {
            var rowsToCreateCount = count - listLength;

            for (int i = 0; i < rowsToCreateCount; i++)
            {
                var rowView = this.rowPool.GetObject(this.content.transform);
                this.rowViews.Add(rowView);
            }
        }
        else if (listLength > count)
        {
            var rowsToDeleteCount = listLength - count;
            for (int i = 0; i < rowsToDeleteCount; i++)
            {
                var view = this.rowViews[this.rowViews.Count - 1];
                this.rowPool.PlaceToPool(view);
                this.rowViews.RemoveAt(this.rowViews.Count - 1);
            }
        }

        for (int i = 0; i < this.rowViews.Count; i++)
        {
            var row = this.rowViews[i];
            // Three-digit names keep rows in order if the grid sorts by name.
            row.name = string.Format("Row {0:000}", i);
        }

        this.content.Reposition();
    }

    private void UpdateUnlockedSlots(Arsenal arsenal, SoldierClass? soldierClass, int? soldierLevel)
    {
        for (int i = 0; i < this.unlockedRows; i++)
        {
            var row = this.rowViews[i];
            row.Unlock();

            var slots = new SkillSlot[4];
            for (int j = 0; j < 4; j++)
            {
                var slotIndex = 4 * i + j;
                // Expects SkillSlots to hold at least 4 times unlockedRows entries, or this index
                // throws.
                var skillSlot = arsenal.SkillsCollection.SkillSlots[slotIndex];
                slots[j] = skillSlot;
            }

            row.Initialize(slots, soldierClass, soldierLevel);
        }

        // Raised once after all unlocked rows are filled, not per row.
        OnSkillViewsUpdated();
    }

    /// <summary>
    /// Scans all rows and returns the first slot with that index, or null.
    /// </summary>
    private ArsenalSkillSlotView GetSkillViewSlotView(int slotIndex)
    {
        foreach (var rowView in this.rowViews)
        {
            var slotView = rowView.GetSlotView(slotIndex);

            if (slotView != null)
            {
                return slotView;
            }
        }

        return null;
    }

    private ArsenalSkillSlotView GetSkillViewSlotView(SkillView skillView)
    {
        foreach (var rowView in this.rowViews)
        {
            var slotView = rowView.GetSlotView(skillView);

            if (slotView != null)
            {
                return slotView;
            }
        }

        return null;
    }

    /// <summary>
    /// Highlights necessary skills and clears <see cref="Arsenal.NewSkills"/>  of server.
    /// </summary>
    /// <param name="arsenal">Entity of arsenal.</param>
    private void HighlightNewSkills(Arsenal arsenal)
    {
        foreach (var newSkillSlotIndex in arsenal.NewSkills)
        {
            var slotView = GetSkillViewSlotView(newSkillSlotIndex);

            if (slotView != null)
            {
                var skillView = slotView.SkillView;
                if (skillView != null)
                {
                    skillView.ShowHighlight();
                }
                else
                {
                    var errorMessage = string.Format("ArsenalGridView: Missing a required skill in the slot {0} of arsenal.", slotView.SlotIndex);
                    Logger.LogWarning(errorMessage, "UI");
                }
            }
        }

        // New skills are cleared only while the grid is active, so a hidden grid keeps them for
        // its next showing.
        if (gameObject.activeInHierarchy)
        {
            arsenal.ResetNewSkills();
        }
    }

    private void OnSkillViewsUpdated()
    {
        var handler = SkillViewsUpdated;
        if (handler != null)
        {
            handler();
        }
    }
}
