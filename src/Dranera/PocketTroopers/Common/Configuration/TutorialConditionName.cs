namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The kind of a tutorial condition; And and Or combine inner conditions.
    /// </summary>
    public enum TutorialConditionName
    {
        AlwaysFalse,
        And,
        Or,
        ArmyState,
        BattleState,
        PlayerState,
        TutorialProgress,
        DynamyticLocationIs,
        IsPrepareToMultiwaveBattle
    }
}
