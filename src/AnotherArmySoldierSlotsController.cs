using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Shows the soldiers of another army (an opponent, a friend) in a line of slots on the briefing
/// table, lets the camera move along them, and tells which soldier the player picks.
/// </summary>
public sealed class AnotherArmySoldierSlotsController : Singleton<AnotherArmySoldierSlotsController>
{
    [SerializeField]
    [Tooltip("Maker and keeper of the slots.")]
    private SoldierSlotsCreator slotsCreator;

    [SerializeField]
    [Tooltip("Camera navigation along the slots.")]
    private SlotsLineNavigation slotsNavigation;

    [SerializeField]
    [Tooltip("Root object of the slots, shown with the view.")]
    private GameObject view;

    [SerializeField]
    [Tooltip("Name of the layer the soldiers' models are drawn on.")]
    private string soldiersLayer = "RealtimeLight";

    /// <summary>
    /// Raised with the soldier whose slot the player picked.
    /// </summary>
    public event Action<ISoldier> SoldierSelected;

    protected override void Awake()
    {
        base.Awake();
        this.slotsNavigation.SoldierSelected += this.SlotsNavigation_SoldierSelected;
    }

    /// <summary>
    /// Gives the switcher that steps through the slots; every screen that shows the slots has
    /// its own.
    /// </summary>
    /// <param name="switcher">The switcher of the screen.</param>
    public void Initialize(SoldierSlotsSwitcher switcher)
    {
        this.slotsNavigation.SetSwitcher(switcher);
    }

    /// <summary>
    /// Puts the soldiers into the slots, one soldier a slot.
    /// </summary>
    /// <param name="soldiers">The soldiers of the army.</param>
    public void SetSoldiers(IList<ISoldier> soldiers)
    {
        this.slotsCreator.SetSoldiers(soldiers, this.soldiersLayer);
        this.UpdateNavigation();
    }

    /// <summary>
    /// Puts one soldier of each kind of enemy into the slots, with the number of such enemies over
    /// the slot when there is more than one.
    /// </summary>
    /// <param name="enemies">The kinds of enemies of a mission.</param>
    public void SetSoldiers(IList<MissionEnemySummary> enemies)
    {
        var soldiers = new List<ISoldier>(enemies.Count);
        foreach (MissionEnemySummary enemy in enemies)
        {
            soldiers.Add(enemy.Soldier);
        }

        this.slotsCreator.SetSoldiers(soldiers, this.soldiersLayer);

        IList<SoldierSlot> filledSlots = this.slotsCreator.GetFilledSlots();
        for (int i = 0; i < filledSlots.Count && i < enemies.Count; i++)
        {
            if (enemies[i].Count > 1)
            {
                this.slotsCreator.GetAttachedCountBillboard(filledSlots[i]).Show(enemies[i].Count);
            }
        }

        this.UpdateNavigation();
    }

    /// <summary>
    /// Shows the slots.
    /// </summary>
    public void ShowView()
    {
        this.view.SetActive(true);
    }

    /// <summary>
    /// Hides the slots.
    /// </summary>
    public void HideView()
    {
        this.view.SetActive(false);
    }

    /// <summary>
    /// Takes the camera off the soldier it looks at, back to the whole line.
    /// </summary>
    public void ResetCamera()
    {
        this.slotsNavigation.ReleaseCameraFocus();
    }

    private void UpdateNavigation()
    {
        IList<SoldierSlot> filledSlots = this.slotsCreator.GetFilledSlots();
        if (filledSlots.Count > 0)
        {
            this.slotsNavigation.SetSlots(filledSlots);
        }
        else
        {
            this.slotsNavigation.LookAt(this.view.transform.position);
        }
    }

    private void SlotsNavigation_SoldierSelected(ISoldier soldier)
    {
        Action<ISoldier> handler = this.SoldierSelected;
        if (handler != null)
        {
            handler(soldier);
        }
    }
}
