using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The soldier classes a squad must contain and those it must not contain to start a mission; the
/// parameterless condition has neither.
/// </summary>
public sealed class InitMissionCondition
{
    public InitMissionCondition()
        : this(new List<SoldierClass>(), new List<SoldierClass>())
    {
    }

    public InitMissionCondition(IList<SoldierClass> requiredClasses, IList<SoldierClass> forbiddenClasses)
    {
        RequiredClasses = requiredClasses;
        ForbiddenClasses = forbiddenClasses;
    }

    /// <summary>
    /// Gets the classes the squad must contain.
    /// </summary>
    public IList<SoldierClass> RequiredClasses { get; private set; }

    /// <summary>
    /// Gets the classes the squad must not contain.
    /// </summary>
    public IList<SoldierClass> ForbiddenClasses { get; private set; }
}
