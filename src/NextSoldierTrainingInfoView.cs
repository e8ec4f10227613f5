/*
 * Shows either the free-training state or the price and duration of the next paid training. The
 * two public methods set the same four objects to opposite visibility states. The paid mode then
 * reads the price and base duration for the given level from a configuration object that the view
 * creates itself. Nothing here remembers which mode was shown last, so each call fully determines
 * what is visible.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class NextSoldierTrainingInfoView : MonoBehaviour
{
    [Tooltip("Object visualizing the timer, showing the duration of a training.")]
    [SerializeField]
    private GameObject durationTimer;

    [SerializeField, Tooltip("Label indicating the duration of a forthcoming training.")]
    private UILabel durationLabel;

    [Tooltip("Label telling that free training is currently available.")]
    [SerializeField]
    private GameObject freeTrainingAvailableLabel;

    [SerializeField, Tooltip("Label showing the number of free trainings left.")]
    private UILabel freeTrainingsLabel;

    [SerializeField, Tooltip("Component responsible for visualization of any price in game.")]
    private PriceView priceView;

    /// <summary>
    /// The configuration is created when the field is initialized rather than assigned in the
    /// inspector. Every price and duration shown comes from it.
    /// </summary>
    private ITrainingConfiguration trainingConfiguration = new GameConfigProvider();

    public void ShowFreeTrainingInfo(int freeTrainingsCount)
    {
        this.priceView.gameObject.SetActive(false);
        this.durationTimer.SetActive(false);
        this.freeTrainingAvailableLabel.SetActive(true);
        this.freeTrainingsLabel.gameObject.SetActive(true);
        // The localized format receives the count as its {0} argument. For example, 3 free
        // trainings fills the placeholder with 3.
        this.freeTrainingsLabel.text = string.Format(Loc.GetTranslation("PopupTraining", "FreeTrainingsCount"), freeTrainingsCount);
    }

    public void ShowPaidTrainingInfo(int nextTrainingLevel)
    {
        this.priceView.gameObject.SetActive(true);
        this.durationTimer.SetActive(true);
        this.freeTrainingAvailableLabel.SetActive(false);
        this.freeTrainingsLabel.gameObject.SetActive(false);
        // Price and duration are looked up by the same level, so both always describe the same
        // upcoming training.
        this.SetPrice(nextTrainingLevel);
        this.SetTrainingDurationValue(nextTrainingLevel);
    }

    private void SetPrice(int trainingLevel)
    {
        Price price = this.trainingConfiguration.GetTrainingPrice(trainingLevel);
        this.priceView.ShowPrice(price);
    }

    private void SetTrainingDurationValue(int trainingLevel)
    {
        TimeSpan trainingDuration = this.trainingConfiguration.GetTrainingTimeBase(trainingLevel);
        var durationText = Loc.GetTranslation("PopupTraining", "Start training ({0})");
        // The base duration for the level is converted to text by the TimeSpan extension and
        // inserted as {0} of the localized "Start training" format.
        this.durationLabel.text = string.Format(durationText, trainingDuration.ToShortCoupleTimeComonentString());
        // The label component is enabled explicitly here. The free mode never touches
        // durationLabel and only hides the timer object.
        this.durationLabel.enabled = true;
    }
}
