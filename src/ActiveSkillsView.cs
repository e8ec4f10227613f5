/*
 * Shows a soldier's active skill slots in a fixed set of grid cells. Start numbers the cells once,
 * and Initialize rebuilds the display each time it is called. Initialize first clears the old
 * skill views and hides every cell. It then fills cells in order with the non-empty slots,
 * spawning a skill view from the template for each. A tap on a spawned view is passed on through
 * SkillSelected.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Слоты для активных умений.
/// </summary>
public sealed class ActiveSkillsView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Array of the grid's active cells.")]
    private ActiveSkillSlotView[] activeGridCells;

    [SerializeField]
    [Tooltip("Skill template prefab.")]
    private GameObject skillTemplate;

    private List<SkillView> skillViews = new List<SkillView>();

    public event Action<Skill> SkillSelected;

    void Start()
    {
        for (int i = 0; i < activeGridCells.Length; i++)
        {
            // Cell i gets the slot index SoldierActiveSlotsStartIndex + i, so indices continue
            // after that start value.
            int slotIndex = Constants.SoldierActiveSlotsStartIndex + i;
            activeGridCells[i].SlotIndex = slotIndex;
        }
    }

    /// <summary>
    /// Инициализация слотов в соответствии с указанными данными.
    /// </summary>
    public void Initialize(IList<ActiveSkillSlot> activeSkillSlots)
    {
        AssertUtils.NotNull(activeSkillSlots, "Active skill slots");
        // More slots than cells would overrun activeGridCells below.
        AssertUtils.IsValidArg(activeSkillSlots.Count <= activeGridCells.Length, "skillSlots");

        ClearView();

        // gridIndex only advances for non-empty slots, so empty slots leave no gap and used cells
        // stay packed from the first one.
        int gridIndex = 0;
        foreach (var activeSkill in activeSkillSlots)
        {
            if (!activeSkill.IsEmpty)
            {
                bool isLocked = activeSkill.State == SlotState.Locked;
                var gridCell = activeGridCells[gridIndex];
                InitializeSlot(activeSkill, gridCell, isLocked);
                gridIndex++;
            }
        }
    }

    private void InitializeSlot(ActiveSkillSlot slot, ActiveSkillSlotView slotView, bool isLocked)
    {
        slotView.gameObject.SetActive(true);
        // The unlock-level label is shown only on locked slots, and the collider is disabled there
        // so a locked cell takes no taps.
        slotView.LevelLabel.gameObject.SetActive(isLocked);
        slotView.GetComponent<Collider>().enabled = !isLocked;
        slotView.LevelLabel.text = Loc.GetFormatedTranslation("MilitaryBase", "ArsenalRowLabel", slot.UnlockLevel);
        SetSkill(slot, slotView);
    }

    private void SetSkill(SkillSlot slot, ActiveSkillSlotView slotView)
    {
        if (!slot.IsEmpty)
        {
            var viewGameObject = slotView.transform.gameObject;
            var skillView = CreateSkillView(slot.Skill, viewGameObject);
            skillViews.Add(skillView);
            skillView.transform.localPosition = new Vector3(0, 0, -1);
        }
    }

    private void ClearView()
    {
        foreach (var skillView in skillViews)
        {
            // Views from the previous Initialize are destroyed here, and every cell is hidden;
            // InitializeSlot reactivates only the cells it fills.
            Destroy(skillView.gameObject);
        }

        foreach (var activeSkillSlot in activeGridCells)
        {
            activeSkillSlot.gameObject.SetActive(false);
        }

        skillViews.Clear();
    }

    private SkillView CreateSkillView(Skill skill, GameObject parent)
    {
        GameObject skillGameObject = NGUITools.AddChild(parent, skillTemplate);
        SkillView skillView = skillGameObject.GetComponent<SkillView>();
        skillView.Initialize(skill);
        skillView.IsDraggable = false;
        // Each new view is subscribed here, and that view is destroyed on the next ClearView.
        skillView.Tapped += SkillView_Taped;
        return skillView;
    }

    private void SkillView_Taped(Skill skill)
    {
        if (SkillSelected != null)
        {
            SkillSelected(skill);
        }
    }
}
