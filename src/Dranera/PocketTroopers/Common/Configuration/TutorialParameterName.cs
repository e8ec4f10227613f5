/*
 * Lists the parameter names that tutorial conditions and awaited user actions use, in alphabetical
 * order. No member sets its value, so each takes the number of its place in the list, and adding a
 * member renumbers every member after it.
 */
namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A parameter of a tutorial condition or of a user action a tutorial step waits for.
    /// </summary>
    public enum TutorialParameterName
    {
        /// <summary>
        /// As the first member this has the value 0, so it is also the default of an unset field of
        /// this type.
        /// </summary>
        AtacksCountLessThan,
        BattlePreparationMode,
        BattleSoldierCamp,
        CashNotLessThan,
        HasAirstrike,
        HasDeadSoldier,
        HasEmptySkillSlots,
        HasFighters,
        HasHealings,
        HasMergedSkills,
        HasResurrection,
        HasSkillsToMerge,
        HasTrainedSoldiers,
        HasTrainingSoldiers,
        HasUnoccupiedSoldiers,
        HasWoundedSoldiers,
        IsBaseUpgraded,
        IsTutorialCompleted,
        LocationName,
        MenuButtonTag,
        OpponentSoldiersMoreThan,
        RepeatTimes,
        SoldierHealthLessThan,
        SoldiersNotLessThan,
        StarsNotLessThan,
        TutorialInteractiveObjectTag,
        TutorialName,
        TutorialSoldiersStats,
        TutorialWaitUserLocation
    }
}
