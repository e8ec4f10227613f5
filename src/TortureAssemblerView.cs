/*
 * Panel where the user picks a class, skill and weapon for an executor and for a victim, then asks
 * for the matchup to be run. Picking a class repopulates that side's skill list and weapon list:
 * offensive skills for the executor, non-offensive for the victim. Every selection is echoed into
 * a label. The execute button packs the current selections and both checkbox values into
 * TortureSelectedEventArgs and raises Execute. List events are handled only while the object is
 * active, because the handlers are attached in OnEnable and detached in OnDisable.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public class TortureAssemblerView : MonoBehaviour
{
    [SerializeField]
    protected UIEventButton executeButton;
    [SerializeField]
    protected SoldierClassesListView executerClassesList;
    [SerializeField]
    protected SkillsListView executorSkillsList;
    [SerializeField]
    protected WeaponsListView executorWeaponsList;

    [SerializeField]
    protected SoldierClassesListView victimClassesList;
    [SerializeField]
    protected SkillsListView victimSkillsList;
    [SerializeField]
    protected WeaponsListView victimWeaponsList;

    [SerializeField]
    protected UILabel victimClassLabel;
    [SerializeField]
    protected UILabel victimSkillLabel;
    [SerializeField]
    protected UILabel victimWeaponLabel;

    [SerializeField]
    protected UILabel executorClassLabel;
    [SerializeField]
    protected UILabel executorSkillLabel;
    [SerializeField]
    protected UILabel executorWeaponLabel;

    [SerializeField]
    protected UIToggle isMortalCheckbox;
    [SerializeField]
    protected UIToggle isCriticalCheckbox;

    private string selectedMotion;
    private string selectedSkill;

    public event Action<TortureSelectedEventArgs> Execute; 

    protected void OnEnable()
    {
        AddEventHandlers();
    }

    protected void OnDisable()
    {
        // Detaching here keeps a re-enabled panel from handling each event twice.
        RemoveEventHandlers();
    }

    public void Show()
    {
        // Activating the object triggers OnEnable, which attaches the handlers; Hide reverses this
        // through OnDisable.
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void AddEventHandlers()
    {
        executeButton.Click += this.ExecuteButton_Click;
        executerClassesList.SoldierClassSelected += this.ExecuterClassesList_ClassSelected;
        executorSkillsList.SkillSelected += this.ExecutorSkillsList_SkillSelected;
        executorWeaponsList.WeaponSelected += this.ExecutorWeaponsList_WeaponSelected;

        victimClassesList.SoldierClassSelected += this.VictimClassesList_SoldierClassSelected;
        victimSkillsList.SkillSelected += this.VictimSkillsList_SkillSelected;
        victimWeaponsList.WeaponSelected += this.VictimWeaponsList_WeaponSelected;
    }

    private void RemoveEventHandlers()
    {
        executeButton.Click -= this.ExecuteButton_Click;
        executerClassesList.SoldierClassSelected -= this.ExecuterClassesList_ClassSelected;
        executorSkillsList.SkillSelected -= this.ExecutorSkillsList_SkillSelected;
        executorWeaponsList.WeaponSelected -= this.ExecutorWeaponsList_WeaponSelected;

        victimClassesList.SoldierClassSelected -= this.VictimClassesList_SoldierClassSelected;
        victimSkillsList.SkillSelected -= this.VictimSkillsList_SkillSelected;
        victimWeaponsList.WeaponSelected -= this.VictimWeaponsList_WeaponSelected;
    }

    private void OnExecute(TortureSelectedEventArgs e)
    {
        var handler = Execute;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void ExecuteButton_Click()
    {
        Logger.Log(string.Format("Execute Torture Button Clicked"), "TORTURE_ROOM");
        // Relies on each list having a selection; reading SelectedSoldierClass or SelectedSkill
        // before one exists fails.
        TortureAssembleData executor = new TortureAssembleData
        {
            SoldierClass = executerClassesList.SelectedSoldierClass,
            Weapon = executorWeaponsList.SelectedWeapon,
            Skill = executorSkillsList.SelectedSkill
        };

        TortureAssembleData victim = new TortureAssembleData
        {
            SoldierClass = victimClassesList.SelectedSoldierClass,
            Weapon = victimWeaponsList.SelectedWeapon,
            Skill = victimSkillsList.SelectedSkill
        };

        // The checkbox values are read at click time, so changing them needs no handler.
        TortureSelectedEventArgs e = new TortureSelectedEventArgs(executor, victim, isMortalCheckbox.value, isCriticalCheckbox.value);
        OnExecute(e);
    }

    private void ExecuterClassesList_ClassSelected(SoldierClass soldierClass)
    {
        Logger.Log(string.Format("Select soldier class {0} for the EXECUTOR", soldierClass), "TORTURE_ROOM");
        executorClassLabel.text = soldierClass.ToString();

        // UpdateList selects RichEffect first, so this call also fires SkillSelected and sets the
        // executor skill label to RichEffect.
        executorSkillsList.UpdateList(soldierClass, offensiveSkills: true);

        executorWeaponsList.UpdateList(soldierClass);
    }

    private void ExecutorSkillsList_SkillSelected(SkillName skillName)
    {
        Logger.Log(string.Format("Select skill {0} for the EXECUTOR", skillName), "TORTURE_ROOM");
        executorSkillLabel.text = skillName.ToString();
    }

    private void ExecutorWeaponsList_WeaponSelected(WeaponName weaponName)
    {
        Logger.Log(string.Format("Select weapon {0} for the EXECUTOR", weaponName), "TORTURE_ROOM");
        executorWeaponLabel.text = weaponName.ToString();
    }

    private void VictimClassesList_SoldierClassSelected(SoldierClass soldierClass)
    {
        Logger.Log(string.Format("Select soldier class {0} for the VICTIM", soldierClass), "TORTURE_ROOM");
        victimClassLabel.text = soldierClass.ToString();

        // false keeps only skills whose IsOffensive() is false, plus RichEffect, which UpdateList
        // always adds.
        victimSkillsList.UpdateList(soldierClass, offensiveSkills: false);

        victimWeaponsList.UpdateList(soldierClass);
    }

    private void VictimSkillsList_SkillSelected(SkillName skillName)
    {
        Logger.Log(string.Format("Select skill {0} for the VICTIM", skillName), "TORTURE_ROOM");
        victimSkillLabel.text = skillName.ToString();
    }

    private void VictimWeaponsList_WeaponSelected(WeaponName weaponName)
    {
        Logger.Log(string.Format("Select weapon {0} for the VICTIM", weaponName), "TORTURE_ROOM");
        victimWeaponLabel.text = weaponName.ToString();
    }
}

/// <summary>
/// One side's class, weapon and skill, as read from the lists when the execute button is clicked.
/// </summary>
public class TortureAssembleData
{
    public SoldierClass SoldierClass { get; set; }

    public WeaponName Weapon { get; set; }

    public SkillName Skill { get; set; }
}
