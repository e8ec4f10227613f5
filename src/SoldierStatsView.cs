/*
 * Refreshes four stat controls (health, attack, defense and accuracy) from a soldier's base
 * parameters plus bonuses from the soldier's own and the squad's active skills. It can also flag
 * one of them for animation. Health differs from the others: raw health points are mapped to max
 * health through the game config, and each health bonus counts as the max-health difference it
 * produces. The training-count control is optional and is updated only when assigned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using UnityEngine.Assertions;

public class SoldierStatsView : MonoBehaviour
{
    [SerializeField]
    private UISoldierParameterControl healthParameterControl;

    [SerializeField]
    private UISoldierParameterControl defenseParameterControl;

    [SerializeField]
    private UISoldierParameterControl accuracyParameterControl;

    [SerializeField]
    private UISoldierParameterControl attackParameterControl;

    [SerializeField]
    private UITrainingCount trainingCountController;

    /// <summary>
    /// Exposes the training-count control to subclasses; it is read-only.
    /// </summary>
    protected UITrainingCount TrainingCountController { get { return this.trainingCountController; } }

    public void UpdateStats(
        SoldierClass soldierClass, 
        ISoldierBasicParametersContainer soldierParameters, 
        IEnumerable<Skill> activeSkills, 
        IEnumerable<Skill> squadActiveSkills = null, 
        BaseParameter? paramToAnimate = null)
    {
        // Fails fast before any parameter is read.
        AssertUtils.NotNull(soldierParameters, "SoldierParameters");

        var config = new GameConfigProvider();

        // Every displayed stat is clamped to at least 1, so a defense of 0 shows as 1. The clamped
        // health is also what feeds the max-health lookup below.
        var currentDefense = Mathf.Max(soldierParameters.Defense, 1);
        var currentAttack = Mathf.Max(soldierParameters.Attack, 1);
        var currentAccuracy = Mathf.Max(soldierParameters.Accuracy, 1);
        var currentHealth = Mathf.Max(soldierParameters.HealthPoints, 1);

        // Health uses the list of individual increases rather than one total, so each increase can
        // be converted to max health separately below. The other three stats add their totals
        // directly.
        var healthIncreaseList = SoldierUtils.GetParameterIncreaseValues(
                                      soldierClass, activeSkills, squadActiveSkills, BaseParameter.HealthPoints);
        var attackIncrease = SoldierUtils.GetParameterTotalIncrease(
                                      soldierClass, activeSkills, squadActiveSkills, BaseParameter.Attack);
        var defenseIncrease = SoldierUtils.GetParameterTotalIncrease(
                                      soldierClass, activeSkills, squadActiveSkills, BaseParameter.Defense);
        var accuracyIncrease = SoldierUtils.GetParameterTotalIncrease(
                                      soldierClass, activeSkills, squadActiveSkills, BaseParameter.Accuracy);

        var currentMaxHealth = config.GetMaxHealth(currentHealth);
        var healthIncreaseSum = 0;
        foreach (var healthIncrease in healthIncreaseList)
        {
            // Each increase is measured against the unboosted health, not stacked on earlier ones.
            // With health 10 and increases [2, 3], the sum is (GetMaxHealth(12) -
            // GetMaxHealth(10)) + (GetMaxHealth(13) - GetMaxHealth(10)).
            var extraMaxHealth = config.GetMaxHealth(currentHealth + healthIncrease);
            healthIncreaseSum += extraMaxHealth - currentMaxHealth;
        }

        // At most one of these flags is true because all compare against a single value. A null
        // paramToAnimate leaves all four false.
        var shouldAnimateHealth = paramToAnimate.HasValue && paramToAnimate.Value == BaseParameter.HealthPoints;
        var shouldAnimateAttack = paramToAnimate.HasValue && paramToAnimate.Value == BaseParameter.Attack;
        var shouldAnimateDefense = paramToAnimate.HasValue && paramToAnimate.Value == BaseParameter.Defense;
        var shouldAnimateAccuracy = paramToAnimate.HasValue && paramToAnimate.Value == BaseParameter.Accuracy;

        healthParameterControl.UpdateBaseParameter(currentMaxHealth, healthIncreaseSum, shouldAnimateHealth);
        attackParameterControl.UpdateBaseParameter(currentAttack, attackIncrease, shouldAnimateAttack);
        defenseParameterControl.UpdateBaseParameter(currentDefense, defenseIncrease, shouldAnimateDefense);
        accuracyParameterControl.UpdateBaseParameter(currentAccuracy, accuracyIncrease, shouldAnimateAccuracy);

        // The training-count control may be unassigned in the inspector, and then the step is
        // skipped.
        if (this.trainingCountController != null)
        {
            this.TrainingCountController.Setup(soldierParameters.NextTrainingNumber);
        }
    }
}
