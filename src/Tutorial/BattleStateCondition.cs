/*
 * Decides whether the current battle matches up to three optional thresholds read from tutorial
 * configuration. Initialize fills each nullable property only when its parameter is present. Check
 * treats a null property as passing, so only the configured tests constrain the result. Check
 * returns false whenever the current location is not a battle location.
 */
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class BattleStateCondition : TutorialCondition
    {
        public BattleStateCondition()
        {
        }

        public bool? HasDeadSoldier { get; set; }
        public int? OpponentSoldiersMoreThan { get; set; }
        public int? SoldierHealthLessThan { get; set; }

        /// <summary>
        /// All three checks must pass, and each one returns true when its threshold is unset.
        /// </summary>
        public override bool Check()
        {
            var location = GetLocation();
            if (location != null)
            {
                Battle battle = location.Battle;
                bool isHealthConditionOk = CheckHealth(battle.PlayerSquad);
                bool isDeadSoldiersOk = CheckDeadSoldiers(battle.PlayerSquad);
                bool isOpponentSoldiersOk = CheckOpponentSoldiers(battle.OpponentSquad);

                return isHealthConditionOk && isDeadSoldiersOk && isOpponentSoldiersOk;
            }

            return false;
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            int? paramValue;
            bool? booleanParam;

            TryGetParameter(actionCondition, TutorialParameterName.HasDeadSoldier, out booleanParam);
            HasDeadSoldier = booleanParam;

            TryGetParameter(actionCondition, TutorialParameterName.OpponentSoldiersMoreThan, out paramValue);
            OpponentSoldiersMoreThan = paramValue;

            TryGetParameter(actionCondition, TutorialParameterName.SoldierHealthLessThan, out paramValue);
            SoldierHealthLessThan = paramValue;
        }

        /// <summary>
        /// The as cast yields null for any location that is not a BattleLocation, and Check turns
        /// that into false.
        /// </summary>
        private BattleLocation GetLocation()
        {
            Location location = GameContext.Game.CurrentLocation;

            return location as BattleLocation;
        }

        /// <summary>
        /// Only whether HasDeadSoldier is set matters here; its true or false value is not read. A
        /// set value requires at least one soldier whose IsAlive is false, so an empty squad gives
        /// false.
        /// </summary>
        private bool CheckDeadSoldiers(BattleSquad playerSquad)
        {
            if (HasDeadSoldier != null)
            {
                foreach (var soldier in playerSquad.Soldiers)
                {
                    if (!soldier.IsAlive)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes when any living soldier's health, as a percentage of its maximum, is below the
        /// threshold. An empty squad gives false, and so does a squad whose only low-health
        /// soldiers are dead.
        /// </summary>
        private bool CheckHealth(BattleSquad playerSquad)
        {
            if (SoldierHealthLessThan != null)
            {
                foreach (var soldier in playerSquad.Soldiers)
                {
                    bool isAlive = soldier.IsAlive;
                    int maxHealthPercent = SoldierHealthLessThan.Value;
                    // Multiplying by 100f makes the arithmetic floating point, so fractions
                    // survive. Example: Health 30 and MaxHealth 120 give 25 percent, which is
                    // below a threshold of 30, so the check passes.
                    float healthPercent = soldier.Health * 100f / soldier.MaxHealth;
                    bool isHealthLessMaxHealthPercent = healthPercent < maxHealthPercent;
                    if (isAlive && isHealthLessMaxHealthPercent)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// The bound is strict: with a threshold of 3, four opponent soldiers pass and three do
        /// not.
        /// </summary>
        private bool CheckOpponentSoldiers(BattleSquad opponentSquad)
        {
            if (OpponentSoldiersMoreThan != null)
            {
                var opponentSoldiersCount = opponentSquad.Soldiers.Length;

                return opponentSoldiersCount > OpponentSoldiersMoreThan.Value;
            }

            return true;
        }
    }
}
