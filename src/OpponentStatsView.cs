/*
 * Shows an opponent's stats through the base SoldierStatsView and then sizes the background. It
 * uses the taller MAX_SIZE only when a training count controller exists and the next training
 * number is positive, and in that case also shows the controller. Otherwise it uses MIN_SIZE and
 * hides the controller if there is one.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// View for soldier stats. Contains soldier parameters and skills.
/// </summary>
public sealed class OpponentStatsView : SoldierStatsView
{
    private const int MIN_SIZE = 358;
    private const int MAX_SIZE = 475;

    [SerializeField]
    private UISprite backgroundSprite;

    #region Public methods

    /// <summary>
    /// Show soldier stats.
    /// </summary>
    public void Show(SoldierClass soldierClass, ISoldierBasicParametersContainer soldierParameters, IEnumerable<Skill> activeSkills, IEnumerable<Skill> squadActiveSkills)
    {
        UpdateStats(soldierClass, soldierParameters, activeSkills, squadActiveSkills);

        // Without a TrainingCountController the short background is used whatever the training
        // number is.
        if (TrainingCountController != null)
        {
            if (soldierParameters.NextTrainingNumber > 0)
            {
                TrainingCountController.Setup(soldierParameters.NextTrainingNumber);
                TrainingCountController.gameObject.SetActive(true);
                backgroundSprite.height = MAX_SIZE;
            }
            else
            {
                TrainingCountController.gameObject.SetActive(false);
                backgroundSprite.height = MIN_SIZE;
            }
        }
        else
        {
            backgroundSprite.height = MIN_SIZE;
        }
    }

    #endregion
}
