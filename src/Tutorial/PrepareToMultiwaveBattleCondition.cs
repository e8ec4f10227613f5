/*
 * Checks the squad preparation options of the current battle against optional expected flags for
 * airstrike, healing and resurrection. It passes only inside a battle location whose settings mark
 * it as multiwave. There, each unset flag passes and each set flag must equal the preparation's
 * value exactly.
 */
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class PrepareToMultiwaveBattleCondition : TutorialCondition
    {
        public PrepareToMultiwaveBattleCondition()
        {
        }

        public bool? HasAirstrike { get; set; }

        public bool? HasHealings { get; set; }

        public bool? HasResurrection { get; set; }

        public override bool Check()
        {
            Location location = GameContext.Game.CurrentLocation;
            var battleLocation = location as BattleLocation;
            // Outside a battle, or in a battle that is not multiwave, the result is false whatever
            // the flags are.
            if (battleLocation != null)
            {
                Battle battle = battleLocation.Battle;
                var isMultiwaveBattle = battle.Settings.IsMultiwaveBattle;
                if (isMultiwaveBattle)
                {
                    BattleSquadPreparation squadPreparation = battle.BattleSquadPreparation;
                    // Each set flag needs an exact match, not a minimum: HasHealings set to false
                    // requires CanHeal to be false, and set to true requires CanHeal to be true.
                    var healCheckResult = HasHealings == null || HasHealings.Value == squadPreparation.CanHeal;
                    var resurrectionCheckResult = HasResurrection == null
                                                  || HasResurrection.Value == squadPreparation.CanReanimate;
                    var airStrikeCheckResult = HasAirstrike == null || HasAirstrike.Value == squadPreparation.HasAirstrike;

                    return healCheckResult && resurrectionCheckResult && airStrikeCheckResult;
                }
            }

            return false;
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            bool? booleanParam;
            TryGetParameter(actionCondition, TutorialParameterName.HasAirstrike, out booleanParam);
            HasAirstrike = booleanParam;

            TryGetParameter(actionCondition, TutorialParameterName.HasResurrection, out booleanParam);
            HasResurrection = booleanParam;

            TryGetParameter(actionCondition, TutorialParameterName.HasHealings, out booleanParam);
            HasHealings = booleanParam;
        }
    }
}
