using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Datastore;
using Dranera.PocketTroopers.Datastore.Utils;
using UnityEngine;

/// <summary>
/// Provides functionality for visualization of training progress of a concrete soldier. Allows to start training of a soldier.
/// Sources of the progress information include training of particular parameters of a soldier. Size of the progress is limited
/// for number of training points available for particular soldier.
/// </summary>
public sealed class TrainingParametersDistributionView : MonoBehaviour
{
    /// <summary>
    /// Event raised, when training of the soldier starts
    /// </summary>
    public event Action TrainingStarted;

    #region Fields

    //Names of objects, which personify weight sprites, appearing on screen
    private const string ANIMATED_WEIGHTS_PARENT = "WeightsParent";
    /// <summary>
    /// Gives the move tween a fixed name so StopWeightTweens can cancel it by name before the
    /// weight is destroyed.
    /// </summary>
    private const string MOVE_WEIGHT_TWEEN_NAME = "TweenWeightPosition";
    private const float WEIGHT_ANIMATION_DURATION = 0.4f;
    private const float WEIGHT_ANIMATION_DELAY = 0.15f;
    /// <summary>
    /// Each click on a parameter's increase button raises its training value by exactly this
    /// amount.
    /// </summary>
    private const int DEFAULT_PARAMETER_INCREASE_VALUE = 1;


    [SerializeField][Tooltip("Reference to the rendering panel of the view.")]
    private UIPanel panel;
    [SerializeField][Tooltip("Array of UI controls, responsible for visualization of training value of a concrete soldier's parameter.")]
    private UISoldierParameterTrainView[] parameterTrainViews;
    [SerializeField] [Tooltip("Button initiating soldier's training.")]
    private UIEventButton startTrainingButton;
    [SerializeField] [Tooltip("Button pretending to handle input on 'startTrainingButton', when the last one is disabled.")]
    private UIEventButton startTrainingButtonDisabled;
    [SerializeField] [Tooltip("Button resetting all training options.")]
    private UIEventButton resetTrainingOptionsButton;
    [SerializeField][Tooltip("Progress view, indicating the progress of consuming training points.")]
    private UICellProgress trainingPointsLeftProgress;
    [SerializeField] [Tooltip("Label notifying about complete consuming of all training points available. ")]
    private GameObject trainPointsSpentLabel;


    private Transform animatedWeightsParent;
    private TrainPointsDistribution trainPointsDistribution;

    #endregion

    #region MonoBehaviour event handlers

    /// <summary>
    /// Initialization of the component.
    /// </summary>
    void Awake()
    {
        // Both buttons and the label start off until Setup supplies a distribution;
        // UpdatePointsDestributionVisualization then drives them.
        resetTrainingOptionsButton.isEnabled = false;
        startTrainingButton.isEnabled = false;
        trainPointsSpentLabel.SetActive(false);

        InitializeWeightsAnimation();
        AddEventHandlers();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initialize the view for particular soldier and particular training options.
    /// </summary>
    /// <param name="soldier">Current soldier object.</param>
    /// <param name="trainingConfiguration">Object containing configuration of the training system.</param>
    /// <param name="animateStats">If true - plays animation of increasing values of soldier parameters; 
    /// if false values are set instantly.</param>
    public void Setup(Soldier soldier, ITrainingConfiguration trainingConfiguration, bool animateStats)
    {
        // Seeded with the soldier's saved distribution, so a reopened briefing shows earlier
        // choices already applied.
        trainPointsDistribution = new TrainPointsDistribution(trainingConfiguration, soldier.Training, 
                                                              soldier.Training.ParametersDistribution);

        foreach (var parameterView in parameterTrainViews)
            parameterView.Setup(soldier, trainPointsDistribution);

        if (animateStats)
        {
            StartCoroutine(VisualizePointsDistributionPreset());
            // While the preset animates, the bar first shows every point as unspent;
            // VisualizePointsDistributionPreset moves weights off it and then sets the real
            // counts.
            UpdatePointsDestributionVisualization(0, trainPointsDistribution.MaxTrainingPointsAvailable);
        }
        else
            UpdatePointsDestributionVisualization(trainPointsDistribution.TrainingPointsUsed, 
                                                  trainPointsDistribution.MaxTrainingPointsAvailable);
    }

    /// <summary>
    /// Removes all left details from current view (called before assigning training options to another soldier).
    /// </summary>
    public void Clean()
    {
        // Clean assumes Setup has run; trainPointsDistribution is null before that.
        trainPointsDistribution.Reset();

        foreach (var parameterView in parameterTrainViews)
            parameterView.Clean();

        // Parameter views unsubscribe before weights are destroyed, so they no longer react to the
        // reset.
        DestroyAnimatedWeights();
    }

    /// <summary>
    /// Gets the distribution of soldier parameters value increase based on tha selected training points distribution.
    /// </summary>
    /// <returns>Dictionary of pairs 'soldir parameter'-'parameter value increase'.</returns>
    public IDictionary<BaseParameter, int> GetParametersIncreaseDistribution()
    {
        return trainPointsDistribution.GetParametersIncreaseDistribution();
    }

    #endregion

    #region Movement animation
    /// <summary>
    /// Launch transparency animating tween for the indicated weight object, that will hide it after completion of animation.
    /// </summary>
    /// <param name="weight">Object which should be hidden.</param>
    /// <param name="duration">Duration of the animation.</param>
    private static void StartWeightAlphaTween(GameObject weight, float duration)
    {
        var flickerWeightTween = TweenAlpha.Begin(weight, duration, 0f);
        // The weight is destroyed only when its fade ends, so each animated weight removes itself
        // without a separate cleanup pass.
        flickerWeightTween.onFinished = new List<EventDelegate> { new EventDelegate(() => 
        {
            Destroy(weight);
        } )}; 
    }

    /// <summary>
    /// Launch movement animation for the indicated weight object.
    /// </summary>
    /// <param name="weight">Weight to be moved.</param>
    /// <param name="duration">Duration of the weight's movement.</param>
    /// <param name="targetPosition">Target position of the controlled weight object in world coordinates.</param>
    private static void StartWeightPositionTween(GameObject weight, float duration, Vector3 targetPosition)
    {
        var parameters = new Hashtable();
        parameters.Add("name", MOVE_WEIGHT_TWEEN_NAME);
        parameters.Add("position", targetPosition);
        // The target is computed in world space, so the tween must not read it as local.
        parameters.Add("islocal", false);
        parameters.Add("time", duration);
        
        iTween.MoveTo(weight, parameters);
    }

    #endregion 

    #region Private methods

    private void AddEventHandlers()
    {
        startTrainingButton.Click += StartTrainingButton_Click;
        startTrainingButtonDisabled.Click += StartTrainingButtonDisabled_Click;
        resetTrainingOptionsButton.Click += ResetTrainingOptionsButton_Click;
        
        foreach (var parameterView in parameterTrainViews)
            parameterView.Increased += SoldierParameterTrainView_Increased;
    }

    /// <summary>
    /// Training can start only when every point is spent, e.g. max 6 and used 6 leaves 0 and
    /// enables the start button; any leftover keeps it disabled.
    /// </summary>
    private void UpdatePointsDestributionVisualization(int usedPointsCount, int maxPointsAvailable)
    {
        var pointsLeft = maxPointsAvailable - usedPointsCount;
        var canTrainSoldier = pointsLeft == 0;

        // The max is set to what is left so the bar always shows full cells, one per remaining
        // point, and shrinks as weights leave it.
        trainingPointsLeftProgress.Value = trainingPointsLeftProgress.MaxValue = pointsLeft;
        resetTrainingOptionsButton.isEnabled = usedPointsCount > 0;
        startTrainingButton.isEnabled = canTrainSoldier;
        trainPointsSpentLabel.SetActive(canTrainSoldier);
    }

    private IEnumerator VisualizePointsDistributionPreset()
    {
        // Waits one frame so the freshly set up progress bars have laid out their cells before
        // weights are counted and moved off them.
        yield return null;

        foreach (var parameterIncrease in trainPointsDistribution.GetParametersIncreaseDistribution())
        {
            var parameterIncreaseValue = parameterIncrease.Value;

            if (parameterIncreaseValue > 0)
            {
                var parameter = parameterIncrease.Key;
                var trainPointUsed = trainPointsDistribution.GetTrainPointsForIncreaseByValue(parameterIncreaseValue);

                // Start index 0 because no cells of this parameter are filled yet when the preset
                // plays.
                AnimateWeights(parameter, trainPointUsed, 0);
            }
        }

        UpdatePointsDestributionVisualization(trainPointsDistribution.TrainingPointsUsed, 
                                              trainPointsDistribution.MaxTrainingPointsAvailable);
    }

    /// <summary>
    /// Updates the distribution first, then animates weights from the cell after the points already
    /// spent, so new weights land after the old ones.
    /// </summary>
    private void UpdateParameterValue(BaseParameter parameter, int trainPointsUsedForParameterBefore,
                                      int increaseValue, bool isAnimated)
    {
        trainPointsDistribution.IncrementParameterIncreaseValue(parameter, increaseValue);

        if (isAnimated)
        {
            var parameterIncreaseValue = trainPointsDistribution.GetParameterIncreaseValue(parameter);
            // Weights animated are the points of the step to the new value, trimmed later to the
            // weights actually present on the points bar.
            var trainPointsForIncreseToValue = trainPointsDistribution.GetTrainPointsForIncreseToValue(parameterIncreaseValue);
            AnimateWeights(parameter, trainPointsForIncreseToValue, trainPointsUsedForParameterBefore);
        }
    }

    private void InitializeWeightsAnimation()
    {
        var animatedWeightsParentObject = new GameObject(ANIMATED_WEIGHTS_PARENT);
        animatedWeightsParent = animatedWeightsParentObject.transform;

        // The weights parent sits under the panel with identity local transform, so reparented
        // weights keep their world placement and render in this panel.
        animatedWeightsParent.parent = panel.transform;
        animatedWeightsParent.localPosition = Vector3.zero;
        animatedWeightsParent.localRotation = Quaternion.identity;
        animatedWeightsParent.localScale = Vector3.one;
    }

    private List<Transform> GetWeightsToAnimate(int weightsCount, Transform weightsParent)
    {
        var allWeights = new List<Transform>(weightsParent.childCount);

        for (int i = 0; i < weightsParent.childCount; i++)
        {
            var child = weightsParent.GetChild(i);
            allWeights.Add(child);
        }

        // Sorted by x descending, so weights leave from the right end of the points bar first.
        allWeights.Sort((child1, child2) => child2.localPosition.x.CompareTo(child1.localPosition.x));
        // Throws if more weights are requested than the points bar has children; weightsCount must
        // not exceed the remaining cells.
        allWeights.RemoveRange(weightsCount, allWeights.Count - weightsCount);

        foreach (var weight in allWeights)
        {
            var spriteWeight = weight.GetComponent<UISprite>();
            // Reparenting takes the weight off the points bar so it is not counted again on the
            // next request.
            weight.parent = animatedWeightsParent;
            // Each weight gets the next free depth so it draws above the bars it crosses.
            spriteWeight.depth = NGUITools.CalculateNextDepth(panel.gameObject);
        }

        return allWeights;
    }

    private UICellProgressBar GetTrainPointsUsedProgressForParameter(BaseParameter parameter)
    {
        foreach (var parameterView in parameterTrainViews)
            if (parameterView.Parameter == parameter)
                return parameterView.TrainPointsProgress;

        // Every parameter in the distribution must have a matching view in parameterTrainViews.
        throw new ArgumentException(string.Format("There is no view for soldier's parameter {0}", parameter));
    }

    private void AnimateWeights(BaseParameter parameter, int weightsCount, int firstAnimatedProgressCellIndex)
    {
        var progressForParameter = GetTrainPointsUsedProgressForParameter(parameter);
        var progressForParameterTransform = progressForParameter.transform;
        var weightsToAnimate = GetWeightsToAnimate(weightsCount, trainingPointsLeftProgress.transform);

        for (int i = 0; i < weightsToAnimate.Count; i++)
        {
            // Cell i of the parameter bar sits at index times CellsOffset along the bar's local x
            // axis; e.g. start 2, i 1, offset 30 gives x 90.
            var cellOffset = (firstAnimatedProgressCellIndex + i) * progressForParameter.CellsOffset;
            var targetPositionInLocalWeightOwner = new Vector3(cellOffset, 0f, 0f);
            var targetPosition = progressForParameterTransform.TransformPoint(targetPositionInLocalWeightOwner);
            var localTargetPosition = targetPosition;
            // Weights start one after another, 0.15 s apart, so a batch of three finishes its
            // starts by 0.3 s.
            var animationDelay = i * WEIGHT_ANIMATION_DELAY;
            var weightTransform = weightsToAnimate[i];

            StartCoroutine(AnimateWeight(weightTransform.gameObject, localTargetPosition, WEIGHT_ANIMATION_DURATION,
                                         animationDelay));
        }
    }

    private IEnumerator AnimateWeight(GameObject weight, Vector3 targetPosition, float duration, float delay)
    {
        // Fade, shrink and move share one duration, so the weight vanishes just as it reaches its
        // cell.
        yield return new WaitForSeconds(delay);

        StartWeightAlphaTween(weight, duration);
        StartWeightScaleTween(weight, duration);
        StartWeightPositionTween(weight, duration, targetPosition);
    }

    /// <summary>
    /// Weights shrink to 30 % of their size on the way to a cell.
    /// </summary>
    private readonly Vector3 finalWeightScale = new Vector3(0.3f, 0.3f, 0.3f);
    /// <summary>
    /// Launch scaling animation for the indicated weight object.
    /// </summary>
    /// <param name="weight">Weight to be scaled in.</param>
    /// <param name="duration">Duration of the weights scaling.</param>
    private void StartWeightScaleTween(GameObject weight, float duration)
    {
        TweenScale.Begin(weight, duration, finalWeightScale);
    }

    private void DestroyAnimatedWeights()
    {
        var weightsTransforms = animatedWeightsParent.GetFirstGenerationChildren();

        // Stop all animations before weights destruction.
        // Should be done in case user opens the same menu, that is closed at the moment, and plays PvE mission once again. 
        StopAllCoroutines();

        foreach (var weightTransform in weightsTransforms)
        {
            // Only the iTween move is stopped by name; the NGUI alpha and scale tweens end when
            // their object is destroyed.
            StopWeightTweens(weightTransform.gameObject);
            Destroy(weightTransform.gameObject);
        }
    }

    private void StopWeightTweens(GameObject weight)
    {
        iTween.StopByName(weight, MOVE_WEIGHT_TWEEN_NAME);
    }

    #endregion

    #region Event handlers

    void SoldierParameterTrainView_Increased(BaseParameter parameter)
    {
        // Read before the increase so animation starts at the first cell that was empty before
        // this click.
        var trainPointsUsedForParameterBefore = trainPointsDistribution.GetTrainPointsUsedForParameter(parameter);
        UpdateParameterValue(parameter, trainPointsUsedForParameterBefore, DEFAULT_PARAMETER_INCREASE_VALUE, isAnimated: true);
        UpdatePointsDestributionVisualization(trainPointsDistribution.TrainingPointsUsed, 
                                              trainPointsDistribution.MaxTrainingPointsAvailable);
    }

    private void ResetTrainingOptionsButton_Click()
    {
        DestroyAnimatedWeights();
        // Weights go first, so the bars redrawn by the reset show no leftover animated sprites.
        trainPointsDistribution.Reset();
        UpdatePointsDestributionVisualization(trainPointsDistribution.TrainingPointsUsed, 
                                              trainPointsDistribution.MaxTrainingPointsAvailable);
    }

    private void StartTrainingButton_Click()
    {
        OnTrainingStarted();
    }

    private void StartTrainingButtonDisabled_Click()
    {
        // The disabled twin catches taps on the inactive start button to explain why training
        // cannot begin.
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint14"), Color.white);
    }

    void OnTrainingStarted()
    {
        var handler = TrainingStarted;

        if (handler != null)
            handler();
    }

    #endregion
}
