/*
 * A read-only view of a soldier's level, experience and base stats, where GetParameterValue looks
 * one up by BaseParameter.
 */
using Dranera.PocketTroopers.Common;

public interface ISoldierBasicParametersContainer
{
    int Level { get; }
    int Experience { get; }
    int Accuracy { get; }
    int Attack { get; }
    int Defense { get; }
    int HealthPoints { get; }
    int NextTrainingNumber { get; }

    int GetParameterValue(BaseParameter parameter);
}
