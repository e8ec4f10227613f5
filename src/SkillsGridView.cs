/*
 * Builds and tracks the SkillView icons for one soldier's skill slots, laid out over two arrays of
 * cell views. Passive cells are indexed from 0, and active cells from
 * Constants.SoldierActiveSlotsStartIndex; Start assigns those indexes, so Setup and every lookup
 * depend on it having run. Setup destroys earlier icons and buy animations, creates an icon for
 * each filled slot, unlocks the passive cells, then closes doors on slots still waiting for a
 * skill. SkillBuyView instances are kept per slot index, so each slot has at most one purchase in
 * progress. SkillViewsUpdated fires after icons are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

using UnityEngine;

public sealed class SkillsGridView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Array of the grid's active cells.")]
    private ActiveSkillSlotView[] activeGridCells;

    [Tooltip("Array of the grid's cells.")]
    [SerializeField]
    private SkillSlotView[] gridCells;

    [SerializeField]
    [Tooltip("Game object, which has all skill slots for passive skills as children.")]
    private GameObject inventorySlotsParent;

    [SerializeField]
    [Tooltip("Skill buying animation prefab.")]
    private SkillBuyView skillBuyView;

    [SerializeField]
    [Tooltip("Skill slot settings.")]
    private SkillSlotSettings skillSlotSettings;

    /// <summary>
    /// Maps a slot index to the buy animation parented under that slot's cell. CloseDoors adds
    /// entries, and RemoveSkillBuyViewObject and Setup remove them.
    /// </summary>
    private Dictionary<int, SkillBuyView> skillBuyViewObjects;

    public event Action<int> SlotSelected;

    public event Action SkillViewsUpdated;

    public List<SkillView> SkillViews { get; private set; }

    private void Awake()
    {
        this.SkillViews = new List<SkillView>();
        skillBuyViewObjects = new Dictionary<int, SkillBuyView>(gridCells.Length);
    }

    /// <summary>
    /// Only passive cells forward clicks to SlotSelected. Active cells get absolute indexes; for
    /// example, the third active cell gets SoldierActiveSlotsStartIndex + 2.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < gridCells.Length; i++)
        {
            gridCells[i].SlotIndex = i;
            gridCells[i].SlotSelected += this.SkillsGridView_SlotSelected;
        }

        for (int i = 0; i < activeGridCells.Length; i++)
        {
            activeGridCells[i].SlotIndex = Constants.SoldierActiveSlotsStartIndex + i;
        }
    }

    public void Setup(Soldier soldier)
    {
        Logger.Log("Initialize SkillsGridView", LoggerTags.UI);

        AssertUtils.NotNull(soldier, "soldier");

        ClearSkillBuyView();
        ClearView();

        for (int i = 0; i < soldier.ActiveSkillSlots.Count; i++)
        {
            var slot = soldier.ActiveSkillSlots[i];

            // An unlocked active slot hides its level label and enables its collider. A locked
            // slot must be empty and shows its unlock level with the collider off; a filled locked
            // slot makes Setup throw.
            if (slot.State == SlotState.Unlocked)
            {
                var slotView = activeGridCells[i];
                slotView.LevelLabel.gameObject.SetActive(false);
                slotView.GetComponent<Collider>().enabled = true;

                if (!slot.IsEmpty)
                {
                    // Converts the absolute slot index back to a position in activeGridCells.
                    var slotIndex = slot.Index - Constants.SoldierActiveSlotsStartIndex;
                    var skillGameObject = activeGridCells[slotIndex].transform.gameObject;
                    SkillView skillView = CreateSkillView(slot.Skill, skillGameObject);
                    SkillViews.Add(skillView);
                }
            }
            else
            {
                if (slot.IsEmpty)
                {
                    var slotIndex = slot.Index - Constants.SoldierActiveSlotsStartIndex;
                    var slotView = activeGridCells[slotIndex];
                    slotView.LevelLabel.gameObject.SetActive(true);
                    slotView.LevelLabel.text = Loc.GetFormatedTranslation("MilitaryBase", "ArsenalRowLabel", slot.UnlockLevel);
                    slotView.GetComponent<Collider>().enabled = false;
                }
                else
                {
                    throw new InvalidOperationException("There is an item in locked slot.");
                }
            }
        }

        var skillSlots = soldier.PassiveSkillSlots;

        for (int i = 0; i < skillSlots.Count; i++)
        {
            SkillSlot skillSlot = skillSlots[i];
            // Passive slots index gridCells directly by slot index, and empty ones get their
            // collider enabled.
            GameObject skillGameObject = gridCells[skillSlot.Index].transform.gameObject;
            if (!skillSlot.IsEmpty)
            {
                SkillView skillView = CreateSkillView(skillSlot.Skill, skillGameObject);
                SkillViews.Add(skillView);
            }
            else
            {
                skillGameObject.GetComponent<Collider>().enabled = true;
            }
        }
        
        // All passive cells are unlocked first. The CloseDoors calls after this relock any cell
        // with a pending purchase, passing instantly as true.
        foreach (var skillSlotView in gridCells)
        {
            skillSlotView.IsLocked = false;
        }

        int[] slotsWaitingForSkill = soldier.SkillsCollection.SlotsWaitingForSkill;
        foreach (int slot in slotsWaitingForSkill)
        {
            this.CloseDoors(slot, true);
        }

        // Every newly created icon is made draggable, whatever its prefab setting.
        SetEnabledSkillsDragging(true);
        OnSkillViewsUpdated();
    }

    /// <summary>
    /// Replaces the icon of one filled slot: any view with the same slot index is destroyed, and a
    /// new one is created under that slot's cell. An empty slot leaves any existing icon in place.
    /// </summary>
    public void SetupSlot(SkillSlot slot)
    {
        if (!slot.IsEmpty)
        {
            SkillView skillView = SkillViews.FirstOrDefault(view => view.Skill.SlotIndex == slot.Index);
            if (skillView != null)
            {
                Destroy(skillView.gameObject);
                SkillViews.Remove(skillView);
            }

            GameObject existingSkillGameObject = GetSkillSlotViewTransform(slot.Index).gameObject;
            skillView = CreateSkillView(slot.Skill, existingSkillGameObject);
            SkillViews.Add(skillView);
            OnSkillViewsUpdated();
        }
    }

    /// <summary>
    /// Starts a purchase animation on a passive slot and locks that cell. A repeat call for the
    /// same slot only logs a warning. The index must belong to a passive cell, or
    /// GetPassiveSkillSlotView throws.
    /// </summary>
    public void CloseDoors(int slotIndex, bool instantly = false)
    {
        if (skillBuyViewObjects.ContainsKey(slotIndex))
        {
            Logger.LogWarning(string.Format("Try to buy skill in the slot {0}, where purchase is already in progress.", slotIndex));
            return;
        }

        var slotViewTransform = GetSkillSlotViewTransform(slotIndex);
        var skillBuyView = NGUITools.AddChild(slotViewTransform.gameObject, this.skillBuyView.gameObject).GetComponent<SkillBuyView>();
        skillBuyView.SkillsGridView = this;
        skillBuyView.CloseDoors(instantly);
        var skillSlotView = GetPassiveSkillSlotView(slotIndex);
        skillSlotView.IsLocked = true;
        skillBuyViewObjects.Add(slotIndex, skillBuyView);
    }

    public SkillView GetSkillView(int slotIndex)
    {
        // Matches on the skill's SkillSlot, skipping skills with no slot; returns null when
        // nothing matches.
        return SkillViews.FirstOrDefault(view => view.Skill.SkillSlot != null && view.Skill.SkillSlot.Index == slotIndex);
    }

    public void Show()
    {
        inventorySlotsParent.SetActive(true);
    }

    public void Hide()
    {
        inventorySlotsParent.SetActive(false);
    }

    /// <summary>
    /// Acts only on a slot with a purchase in progress. The buy view stays in the dictionary until
    /// RemoveSkillBuyViewObject is called.
    /// </summary>
    public void OpenDoors(SkillSlot slot)
    {
        if (skillBuyViewObjects.ContainsKey(slot.Index))
        {
            skillBuyViewObjects[slot.Index].OpenDoors(slot);
            var skillSlotView = GetPassiveSkillSlotView(slot.Index);
            skillSlotView.IsLocked = false;
        }
    }

    public void RemoveSkillBuyViewObject(int slotIndex)
    {
        if (skillBuyViewObjects.ContainsKey(slotIndex))
        {
            Destroy(skillBuyViewObjects[slotIndex].gameObject);
            skillBuyViewObjects.Remove(slotIndex);
        }
    }

    /// <summary>
    /// Returns false, and destroys nothing, for a view this grid does not track.
    /// </summary>
    public bool TryDestroySkillView(SkillView skillView)
    {
        var result = SkillViews.Contains(skillView);
        if (result)
        {
            SkillViews.Remove(skillView);
            Destroy(skillView.gameObject);
        }

        return result;
    }

    public bool TryGetSkillSlotViewTransform(int index, out Transform slotViewTransform)
    {
        slotViewTransform = GetSkillSlotViewTransform(index);
        return slotViewTransform != null;
    }

    public bool TryShowMergeSkillFX(int slotIndex)
    {
        Transform movedSkillSlotParentTransform;

        var result = TryGetSkillSlotViewTransform(slotIndex, out movedSkillSlotParentTransform);
        if (result)
        {
            ShowSkillMergeFx(movedSkillSlotParentTransform);
        }

        return result;
    }

    /// <summary>
    /// Passive cells take precedence over active cells. Returns null when neither array has the
    /// index, which TryGetSkillSlotViewTransform turns into false.
    /// </summary>
    public Transform GetSkillSlotViewTransform(int slotIndex)
    {
        // Search in inventory slots.
        var inventorySlotView = gridCells.FirstOrDefault(view => view.SlotIndex == slotIndex);
        
        // Search in active slots.
        var activeSlotView = activeGridCells.FirstOrDefault(view => view.SlotIndex == slotIndex);

        Transform slotViewTransform = null;

        if (inventorySlotView != null)
        {
            slotViewTransform = inventorySlotView.transform;
        }
        else if (activeSlotView != null)
        {
            slotViewTransform = activeSlotView.transform;
        }

        return slotViewTransform;
    }

    public bool HasSlotWithIndex(int slotIndex)
    {
        // Search in inventory.
        var inventorySlotView = gridCells.FirstOrDefault(view => view.SlotIndex == slotIndex);
        
        // Search in active slots.
        var activeSlotView = activeGridCells.FirstOrDefault(view => view.SlotIndex == slotIndex);

        if (inventorySlotView != null || activeSlotView != null)
        {
            return true;
        }

        return false;
    }

    public void AddSkillView(SkillView skillView)
    {
        if (!SkillViews.Contains(skillView))
        {
            SkillViews.Add(skillView);
        }
    }

    public void RemoveSkillView(SkillView skillView)
    {
        if (SkillViews.Contains(skillView))
        {
            SkillViews.Remove(skillView);
        }
    }

    private void ShowSkillMergeFx(Transform slotTransform)
    {
        // The effect is spawned unparented at the slot's world position.
        var fxGameObject = (GameObject)Instantiate(skillSlotSettings.SkillMergeFX);
        fxGameObject.transform.position = slotTransform.position;
    }

    private void SkillsGridView_SlotSelected(int slotIndex)
    {
        OnSlotSelected(slotIndex);
    }

    private void ClearSkillBuyView()
    {
        foreach (var buyView in skillBuyViewObjects)
        {
            // Uses Unity's null check, so buy views already destroyed elsewhere are skipped.
            if (buyView.Value != null)
            {
                Destroy(buyView.Value.gameObject);
            }
        }

        skillBuyViewObjects.Clear();
    }

    private void ClearView()
    {
        foreach (SkillView skillView in SkillViews)
        {
            // Destroy takes effect later in the frame, while the list is cleared at once, so the
            // icons stop being tracked immediately.
            Destroy(skillView.gameObject);
        }

        SkillViews.Clear();
    }

    private SkillView CreateSkillView(Skill skill, GameObject parent)
    {
        // Clones the template as a child of the cell, then binds it to the skill.
        GameObject skillObject = NGUITools.AddChild(parent, skillSlotSettings.SkillTemplate.gameObject);
        SkillView skillView = skillObject.GetComponent<SkillView>();
        skillView.Initialize(skill);

        return skillView;
    }

    private SkillSlotView GetPassiveSkillSlotView(int index)
    {
        var skillSlotView = gridCells.FirstOrDefault(view => view.SlotIndex == index);
        // Throws when no passive cell carries the given index.
        if (skillSlotView == null)
        {
            throw new ArgumentNullException(string.Format("There is no skill slot view, corresponding to the skill slot with index {0}", index));
        }

        return skillSlotView;
    }

    private void OnSlotSelected(int slotIndex)
    {
        Action<int> handler = SlotSelected;
        if (handler != null)
        {
            handler(slotIndex);
        }
    }

    private void SetEnabledSkillsDragging(bool isEnabled)
    {
        // Applies to every tracked icon, active and passive alike.
        foreach (SkillView skillView in this.SkillViews)
        {
            skillView.IsDraggable = isEnabled;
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
