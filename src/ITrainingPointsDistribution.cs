/*
 * Tracks how training points are spread across base parameters against a maximum budget, with a
 * count of points used and a Changed event. The two GetTrainPoints methods convert either a target
 * value or an increase into a point cost.
 */
using System;
using Dranera.PocketTroopers.Common;

public interface ITrainingPointsDistribution
{
    event Action Changed;

    int MaxTrainingPointsAvailable { get; }
    int TrainingPointsUsed { get; }

    bool CanInreaseParameter(BaseParameter parameter);
    int GetTrainPointsUsedForParameter(BaseParameter parameter);
    int GetParameterIncreaseValue(BaseParameter parameter);
    int GetTrainPointsForIncreseToValue(int value);
    int GetTrainPointsForIncreaseByValue(int value);
}
