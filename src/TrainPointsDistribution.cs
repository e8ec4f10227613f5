/*
 * Tracks how the points of one training are spread across four base parameters. Raising a
 * parameter by n costs the triangular number n(n+1)/2. The cap comes from the training
 * configuration for the training's next level. The constructor loads an optional starting
 * distribution and rejects one that already exceeds the cap. Callers increment parameters, query
 * costs and whether one more step fits, and read the result back as a dictionary. Each increment
 * or reset raises Changed.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public class TrainPointsDistribution : ITrainingPointsDistribution
{
    private const int ARITHMETIC_PROGRESSION_STEP = 1;
    private const int ARITHMETIC_PROGRESSION_FIRST = 1;

    private int healthPointsIncreaseValue;
    private int attackIncreaseValue;
    private int defenseIncreaseValue;
    private int accuracyIncreaseValue;

    public TrainPointsDistribution(ITrainingConfiguration trainingConfiguration, Training training, IDictionary<BaseParameter, int> initialDistribution)
    {
        // The cap is read once, at construction.
        this.MaxTrainingPointsAvailable = trainingConfiguration.GetTrainingPointAvailable(training.NextTrainingLevel);

        // An empty dictionary means all increases start at zero. A non-empty one must contain all
        // four keys or the indexer throws.
        if (initialDistribution.Count != 0)
        {
            this.healthPointsIncreaseValue = initialDistribution[BaseParameter.HealthPoints];
            this.attackIncreaseValue = initialDistribution[BaseParameter.Attack];
            this.defenseIncreaseValue = initialDistribution[BaseParameter.Defense];
            this.accuracyIncreaseValue = initialDistribution[BaseParameter.Accuracy];
        }

        // Example: increases of 2, 1, 0 and 3 cost 3 + 1 + 0 + 6 = 10, so a cap of 9 throws here.
        if (this.TrainingPointsUsed > this.MaxTrainingPointsAvailable)
        {
            throw new ArgumentException("Invalid training points distribution.");
        }
    }

    public event Action Changed;

    public int MaxTrainingPointsAvailable { get; private set; }

    public int TrainingPointsUsed
    {
        get
        {
            // n(n+1)/2 is the sum 1 + 2 + ... + n, so the k-th step costs k points. An increase of
            // 3 costs 6.
            var healthPointsTrainPoints = this.healthPointsIncreaseValue * (this.healthPointsIncreaseValue + 1) / 2;
            var attackTrainPoints = this.attackIncreaseValue * (this.attackIncreaseValue + 1) / 2;
            var defenseTrainPoints = this.defenseIncreaseValue * (this.defenseIncreaseValue + 1) / 2;
            var accuracyTrainPoints = this.accuracyIncreaseValue * (this.accuracyIncreaseValue + 1) / 2;
            return healthPointsTrainPoints + attackTrainPoints + defenseTrainPoints + accuracyTrainPoints;
        }
    }

    public bool CanInreaseParameter(BaseParameter parameter)
    {
        var increasedValue = this.GetParameterIncreaseValue(parameter);
        // The next step from n to n + 1 costs n + 1 more points, which is why the current value is
        // passed in and one is added in IsEnoughTrainingPoints.
        return this.IsEnoughTrainingPoints(increasedValue, this.MaxTrainingPointsAvailable);
    }

    public int GetTrainPointsUsedForParameter(BaseParameter parameter)
    {
        var increasedValue = this.GetParameterIncreaseValue(parameter);
        return this.GetTrainPointsForIncreaseByValue(increasedValue);
    }

    public int GetParameterIncreaseValue(BaseParameter parameter)
    {
        switch (parameter)
        {
            case BaseParameter.HealthPoints:
                return this.healthPointsIncreaseValue;
            case BaseParameter.Attack:
                return this.attackIncreaseValue;
            case BaseParameter.Defense:
                return this.defenseIncreaseValue;
            case BaseParameter.Accuracy:
                return this.accuracyIncreaseValue;
            default:
                throw new ArgumentException(string.Format("No parameter with name {0}", parameter));
        }
    }

    public int GetTrainPointsForIncreseToValue(int value)
    {
        // Returns the k-th term of the progression 1, 2, 3 and so on, which equals value. A value
        // of 4 gives 4.
        return ARITHMETIC_PROGRESSION_FIRST + (value - 1) * ARITHMETIC_PROGRESSION_STEP;
    }

    public int GetTrainPointsForIncreaseByValue(int value)
    {
        var lastTermPoints = this.GetTrainPointsForIncreseToValue(value);
        // The progression's sum value × (first + last) / 2 gives the same triangular cost as
        // TrainingPointsUsed. A value of 4 gives 4 × 5 / 2 = 10.
        return value * (ARITHMETIC_PROGRESSION_FIRST + lastTermPoints) / 2;
    }

    public void IncrementParameterIncreaseValue(BaseParameter parameter, int incrementingValue)
    {
        // No cap check is made here; CanInreaseParameter answers whether one more step fits. A
        // parameter outside the four cases changes nothing but still raises Changed.
        switch (parameter)
        {
            case BaseParameter.HealthPoints:
                this.healthPointsIncreaseValue += incrementingValue;
                break;
            case BaseParameter.Attack:
                this.attackIncreaseValue += incrementingValue;
                break;
            case BaseParameter.Defense:
                this.defenseIncreaseValue += incrementingValue;
                break;
            case BaseParameter.Accuracy:
                this.accuracyIncreaseValue += incrementingValue;
                break;
        }

        this.OnChanged();
    }

    public void Reset()
    {
        this.healthPointsIncreaseValue = 0;
        this.attackIncreaseValue = 0;
        this.defenseIncreaseValue = 0;
        this.accuracyIncreaseValue = 0;
        this.OnChanged();
    }

    public IDictionary<BaseParameter, int> GetParametersIncreaseDistribution()
    {
        // A new dictionary with all four keys is built on each call, so its shape matches what the
        // constructor reads.
        var intDictionary = new Dictionary<BaseParameter, int>(4);

        intDictionary[BaseParameter.HealthPoints] = this.healthPointsIncreaseValue;
        intDictionary[BaseParameter.Attack] = this.attackIncreaseValue;
        intDictionary[BaseParameter.Defense] = this.defenseIncreaseValue;
        intDictionary[BaseParameter.Accuracy] = this.accuracyIncreaseValue;

        return intDictionary;
    }

    private bool IsEnoughTrainingPoints(int requiredPoints, int trainingPointAvailable)
    {
        // With 6 points used, a parameter at 3 and a cap of 10: 6 + 3 + 1 = 10 ≤ 10, so the step
        // fits.
        return this.TrainingPointsUsed + requiredPoints + 1 <= trainingPointAvailable;
    }

    private void OnChanged()
    {
        Action handler = this.Changed;
        if (handler != null)
        {
            handler();
        }
    }
}
