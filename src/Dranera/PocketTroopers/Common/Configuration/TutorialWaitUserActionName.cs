/*
 * Names the user actions a tutorial step can wait for; TutorialWaitUserAction pairs one of them
 * with its parameters and locations.
 */
namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The user action that a tutorial step waits for.
    /// </summary>
    public enum TutorialWaitUserActionName
    {
        /// <summary>
        /// Members have no explicit values, so each takes its position: AnyTap is 0, ButtonClick 1;
        /// inserting a member renumbers all later ones.
        /// </summary>
        AnyTap,
        ButtonClick,
        WindowClose,
        LocationChanged,
        ObjectInteraction,
        SkillTap,
        SkillEquip,
        SkillMerge,
        SkillBuy,
        EndTraining,
        PlayerFinancialStats,
        RookieSelected,
        SelectAidKitImprovement,
        SelectSoldierBattlePreparationResurrect,
        SelectSoldierForHealingOnBattle,
        SelectSoldierHQ,
        SelectSoldierOnBattle,
        SelectTrainingStat,
        SelectWoundedSoldier,
        BaseUpgradeAcquired,
        AirstrikeTargetSet,
        WaitHQOverviewLoadingComplete,
        WaitSquadPreparationButton
    }
}
