using System;
using System.Linq;

using Dranera.PocketTroopers.Common;

using UnityEngine;

/// <summary>
/// Contains skill slots to represent in grid.
/// </summary>
public sealed class ArsenalRowView : MonoBehaviour
{
    /// <summary>
    /// Label that shows arsenal improvement level dependency
    /// </summary>
    [SerializeField]
    [Tooltip("Label that shows arsenal improvement level dependency")]
    private UILabel levelLabel;

    /// <summary>
    /// The collection of skill slots in a row.
    /// </summary>
    [Tooltip("The collection of skill slots in a row.")]
    [SerializeField]
    private ArsenalSkillSlotView[] slots;

    /// <summary>
    /// Gets an array of skill views.
    /// </summary>
    public SkillView[] SkillViews
    {
        get
        {
            var views = new System.Collections.Generic.List<SkillView>();
            foreach (var view in this.slots)
            {
                if (view.SkillView != null)
                {
                    views.Add(view.SkillView);
                }
            }

            return views.ToArray();
        }
    }

    /// <summary>
    /// Initializes this object with some skill slots.
    /// </summary>
    /// <param name="skillSlots">An array of skill slots.</param>
    /// <param name="soldierClass">A sopecified soldier class.</param>
    /// <param name="soldierLevel">A specified soldier level.</param>
    public void Initialize(SkillSlot[] skillSlots, SoldierClass? soldierClass, int? soldierLevel)
    {
        AssertUtils.NotNull(skillSlots, "skillSlots");

        // Each row needs exactly one skill slot per slot view; other counts throw.
        if (skillSlots.Count() != this.slots.Length)
        {
            throw new InvalidOperationException(
                "The count of skill slots in a row is not equal to the count of real slots on the view.");
        }

        // An unlocked row hides the level label that Lock shows.
        this.levelLabel.gameObject.SetActive(false);

        for (var i = 0; i < skillSlots.Count(); i++)
        {
            var newSkillslot = skillSlots[i];
            slots[i].IsLocked = false;
            slots[i].Initialize(newSkillslot, soldierClass, soldierLevel);
        }
    }

    /// <summary>
    /// Locks a row.
    /// </summary>
    /// <param name="level">Level to unlock.</param>
    public void Lock(int level)
    {
        foreach (var slot in this.slots)
        {
            // Locked slots are cleared first so no old skill stays visible under the lock.
            slot.Clear();
            slot.IsLocked = true;
        }

        this.levelLabel.text = Loc.GetFormatedTranslation("MilitaryBase", "ArsenalRowLabel", level);
        this.levelLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlocks a row.
    /// </summary>
    public void Unlock()
    {
        foreach (var slot in this.slots)
        {
            slot.IsLocked = false;
        }

        this.levelLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gets a slot view with specific slot index.
    /// </summary>
    /// <param name="slotIndex">Index of skill slot.</param>
    /// <returns>A slot view with specific slot index.</returns>
    public ArsenalSkillSlotView GetSlotView(int slotIndex)
    {
        // Returns null when no slot in this row has the index.
        return this.slots.FirstOrDefault(slot => slot.SlotIndex == slotIndex);
    }

    /// <summary>
    /// Gets a slot view with specific skill view.
    /// </summary>
    /// <param name="skillView">A specific skill view.</param>
    /// <returns>A slot view with specific skill view.</returns>
    public ArsenalSkillSlotView GetSlotView(SkillView skillView)
    {
        // Matches by reference, so only the same SkillView object is found.
        return this.slots.FirstOrDefault(slot => object.ReferenceEquals(slot.SkillView, skillView));
    }
}
