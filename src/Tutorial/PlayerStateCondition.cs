/*
 * Checks the player's state against up to four optional thresholds read from configuration: money,
 * attack count, skill points, and whether the base has an upgraded room. Each property stays null
 * when its parameter is absent, and a null property makes its check pass. Check is therefore the
 * conjunction of only the configured tests.
 */
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class PlayerStateCondition : TutorialCondition
    {
        public PlayerStateCondition()
        {
        }

        public int? CashNotLessThan { get; set; }

        public int? AtacksCountLessThan { get; set; }

        public int? StarsNotLessThan { get; set; }

        public bool? IsBaseUpgraded { get; set; }

        public override bool Check()
        {
            // All four checks are computed before they are combined, and any failing one makes the
            // result false.
            Player player = GameContext.Game.Player;
            var isStarsConditionOk = CheckStars(player);
            var isCashConditionOk = CheckCash(player);
            var isAtackConditionOk = CheckAtack(player);
            var isBaseUpgradesConditionOk = CheckBaseUpgrades(player.MilitaryBase);

            return isStarsConditionOk && isCashConditionOk && isAtackConditionOk && isBaseUpgradesConditionOk;
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            int? paramValue;
            TryGetParameter(actionCondition, TutorialParameterName.StarsNotLessThan, out paramValue);
            StarsNotLessThan = paramValue;

            TryGetParameter(actionCondition, TutorialParameterName.CashNotLessThan, out paramValue);
            CashNotLessThan = paramValue;

            TryGetParameter(actionCondition, TutorialParameterName.AtacksCountLessThan, out paramValue);
            AtacksCountLessThan = paramValue;

            bool? booleanParam;
            TryGetParameter(actionCondition, TutorialParameterName.IsBaseUpgraded, out booleanParam);
            IsBaseUpgraded = booleanParam;
        }

        /// <summary>
        /// The bound on virtual money is inclusive: a threshold of 100 passes at 100 and fails at
        /// 99.
        /// </summary>
        private bool CheckCash(Player player)
        {
            if (CashNotLessThan != null)
            {
                return CashNotLessThan != null && player.Resources.Money.Virtual >= CashNotLessThan.Value;
            }

            return true;
        }

        /// <summary>
        /// The bound is strict: with a threshold of 2, a player with one attack passes and a player
        /// with two does not.
        /// </summary>
        private bool CheckAtack(Player player)
        {
            if (AtacksCountLessThan != null)
            {
                return AtacksCountLessThan != null && player.AttacksCount < AtacksCountLessThan.Value;
            }

            return true;
        }

        /// <summary>
        /// Compares against Resources.SkillPoints inclusively, so reaching the threshold exactly
        /// passes.
        /// </summary>
        private bool CheckStars(Player player)
        {
            if (StarsNotLessThan != null)
            {
                return StarsNotLessThan != null && player.Resources.SkillPoints >= StarsNotLessThan.Value;
            }

            return true;
        }

        /// <summary>
        /// The base counts as upgraded when any room reports IsUpgraded, and that result must equal
        /// the configured flag. A flag of false therefore requires that no room is upgraded. A base
        /// with no rooms counts as not upgraded.
        /// </summary>
        private bool CheckBaseUpgrades(MilitaryBase military)
        {
            if (IsBaseUpgraded != null)
            {
                var isBaseUpgraded = false;
                foreach (var room in military.Rooms)
                {
                    if (room.IsUpgraded)
                    {
                        isBaseUpgraded = true;
                        break;
                    }
                }

                return isBaseUpgraded == IsBaseUpgraded && IsBaseUpgraded != null;
            }


            return true;
        }
    }
}
