using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Datastore;
using UnityEngine;

/// <summary>
/// Responsible for visualization of training progress for particular soldier's parameter. Allows to change a level of development of the parameter. 
/// </summary>
public sealed class UISoldierParameterTrainView : MonoBehaviour
{
    /// <summary>
    /// Notification of increase of training value of soldier's parameter has occured.
    /// </summary>
    public event Action<BaseParameter> Increased;

    [SerializeField][Tooltip("reference to the object, which visualizes soldier's parameter's value.")]
    private UISoldierParameterControl parameterControl;
    [SerializeField][Tooltip("Soldier parameter, whose training progress is visualized by this script.")]
    private BaseParameter parameter = BaseParameter.HealthPoints;
    [SerializeField][Tooltip("Reference to the button, which indicates desire to increase of the parameter")]
    private UIEventButton increaseButton;
    [SerializeField][Tooltip("Reference to the button, which indicates desire to increase of the parameter, when increase is not possible/allowed.")]
    private UIEventButton increaseButtonDisabled;
    [SerializeField] [Tooltip("Reference to the button, which visualizes availability of the parameter increase.")]
    private UIButton increasePlusSign;
    [SerializeField] [Tooltip("Reference to the view, which should visualize the number of used and available train points for training of the parameter.")]
    private UICellProgressBar trainPointsUsedProgress;

    private ITrainingPointsDistribution trainPointsDistribution;
    private ISoldierBasicParametersContainer soldier;
    /// <summary>
    /// Used only to turn health points into max health for display.
    /// </summary>
    private ISoldierConfiguration soldierConfiguration = new GameConfigProvider();

    /// <summary>
    /// Parameter of the soldier, whose training progress is visualized by this component.
    /// </summary>
    public BaseParameter Parameter
    {
        get { return parameter; }
    }

    /// <summary>
    /// Current training level of the parameter.
    /// </summary>
    public int IncreaseValue
    {
        get { return trainPointsDistribution.GetParameterIncreaseValue(parameter); }
    }

    /// <summary>
    /// Reference to progress view, responsible for visualization of training of the parameter.
    /// </summary>
    public UICellProgressBar TrainPointsProgress
    {
        get { return trainPointsUsedProgress; }
    }

    void Awake()
    {
        increaseButton.Click += IncreaseButton_Click;
        increaseButtonDisabled.Click += IncreaseButtonDisabled_Click;
    }

    /// <summary>
    /// Initialize the view and set proper values to visualization elements based on soldier's data.
    /// </summary>
    /// <param name="soldier">Soldier which parameters should be visualized by the view.</param>
    /// <param name="trainPointsDistribution">Object, containing train points training distribution for this soldier.</param>
    public void Setup(ISoldierBasicParametersContainer soldier, ITrainingPointsDistribution trainPointsDistribution)
    {
        this.trainPointsDistribution = trainPointsDistribution;
        // Clean must run before Setup is called with another distribution, otherwise the old
        // subscription stays alive.
        trainPointsDistribution.Changed += TrainPointsDistribution_Changed;
        this.soldier = soldier;
        UpdateView();
    }

    /// <summary>
    /// Dereference unnecessary objects, belonging to the previous soldier/soldier's training iformation.
    /// </summary>
    public void  Clean()
    {
        if (trainPointsDistribution != null)
        {
            trainPointsDistribution.Changed -= TrainPointsDistribution_Changed;
            trainPointsDistribution = null;
        }
    }

    #region Private methods

    private void UpdateUsedTrainPointsProgress()
    {
        var usedTrainPointsCount = trainPointsDistribution.GetTrainPointsUsedForParameter(parameter);
        var parameterCanBeTrained = trainPointsDistribution.CanInreaseParameter(parameter);

        // With no further increase possible the bar maximum equals points already used, so it
        // shows as full.
        var nextMaxTrainPointsUsedCount = usedTrainPointsCount;
        
        // If there are enough points for increase and we should update the progress
        if (parameterCanBeTrained)
        {
            var currentParameterIncrease = trainPointsDistribution.GetParameterIncreaseValue(parameter);
            // The maximum becomes the total cost of one more step, e.g. used 2 and next level
            // costing 3 shows 2 of 3.
            nextMaxTrainPointsUsedCount = trainPointsDistribution.GetTrainPointsForIncreaseByValue(currentParameterIncrease + 1);
        }

        // Max value of the progress should have 6 cells.
        int progressCellsCount = 6;

        TrainPointsProgress.Set(usedTrainPointsCount, nextMaxTrainPointsUsedCount, progressCellsCount);
    }

    private void UpdateParameterIncreaseProgress()
    {
        int baseSoldierParameterValue = GetSoldierParameterDisplayValue(parameter);
        int increaseValue = GetSoldierParameterDisplayIncreaseValue(parameter, IncreaseValue);
        parameterControl.UpdateBaseParameter(baseSoldierParameterValue, increaseValue, false);
    }

    private int GetSoldierParameterDisplayValue(BaseParameter parameter)
    {
        var soldierParameterValue = soldier.GetParameterValue(parameter);
        // Values below 1 are lifted to 1 before display and before the max-health lookup.
        soldierParameterValue = Mathf.Max(soldierParameterValue, 1);

        if (parameter == BaseParameter.HealthPoints)
            soldierParameterValue = soldierConfiguration.GetMaxHealth(soldierParameterValue);

        return soldierParameterValue;
    }

    private int GetSoldierParameterDisplayIncreaseValue(BaseParameter parameter, int increaseValue)
    {
        var result = increaseValue;

        switch (parameter)
        {
            case BaseParameter.HealthPoints:
                var healthPoints = Mathf.Max(soldier.HealthPoints, 1);
                var currentDisplayValue = soldierConfiguration.GetMaxHealth(healthPoints);
                var increasedDisplayValue = soldierConfiguration.GetMaxHealth(healthPoints + increaseValue);
                // Health increase is shown as a difference in max health, not raw points; e.g. max
                // health 100 at 5 and 120 at 6 shows +20.
                result = increasedDisplayValue - currentDisplayValue;
                break;
        }

        return result;
    }

    #endregion

    #region Event handlers

    void TrainPointsDistribution_Changed()
    {
        UpdateView();
    }

    /// <summary>
    /// Updates UI in according to a changed state.
    /// </summary>
    private void UpdateView()
    {
        var guiControl = increaseButton;
        var provider = trainPointsDistribution;
        // The plus sign and the button both follow the same check, so they are never out of step.
        var canInreaseParameter = provider.CanInreaseParameter(parameter);
        increasePlusSign.isEnabled = canInreaseParameter;
        guiControl.isEnabled = canInreaseParameter;

        UpdateUsedTrainPointsProgress();
        UpdateParameterIncreaseProgress();
    }

    /// <summary>
    /// Handle click event on 'increase training of parameter' button, when increase is not possible/not available.
    /// </summary>
    private void IncreaseButtonDisabled_Click()
    {
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint26"), Color.white);
    }

    /// <summary>
    /// Click event on the 'increase parameter training' button is handled.
    /// </summary>
    private void IncreaseButton_Click()
    {
        OnIncreased(parameter);
    }

    /// <summary>
    /// Fires 'Increased' event with the indicated soldier parameter.
    /// </summary>
    /// <param name="parameter">Parameter, which training has been increased.</param>
    void OnIncreased(BaseParameter parameter)
    {
        var handler = Increased;

        if (handler != null)
            handler(parameter);
    }

    #endregion
}
