/*
 * Compares whether a named tutorial part is already done against an expected value, using the
 * player's list of remaining parts. A part counts as completed when its name is absent from that
 * list.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class TutorialProgressCondition : TutorialCondition
    {
        private readonly Player player;

        /// <summary>
        /// The player is read from the game context once, at construction, and every check uses
        /// that same player object.
        /// </summary>
        public TutorialProgressCondition()
        {
            player = GameContext.Game.Player;
        }

        public TutorialProgressCondition(string tutorialPartName, bool isPartCompleted) : this()
        {
            TutorialPartName = tutorialPartName;
            IsPartCompleted = isPartCompleted;
        }

        public string TutorialPartName { get; set; }

        public bool IsPartCompleted { get; set; }

        public override bool Check()
        {
            var isSpecialTutorialCompleted = CheckTutorialCompletion(TutorialPartName, IsPartCompleted);

            return isSpecialTutorialCompleted;
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            // If IsTutorialCompleted is absent, the expectation defaults to false, meaning the
            // part must still be pending.
            bool booleanParam;
            TryGetParameter(actionCondition, TutorialParameterName.IsTutorialCompleted, out booleanParam);
            IsPartCompleted = booleanParam;

            string paramValue;
            TryGetParameter(actionCondition, TutorialParameterName.TutorialName, out paramValue);
            TutorialPartName = paramValue;
        }

        /// <summary>
        /// Example: with parts left A and B, a part named C counts as completed, so the check
        /// passes when completion is expected and fails otherwise. A null or empty name always
        /// passes.
        /// </summary>
        private bool CheckTutorialCompletion(string tutorialPartName, bool isTutorialPartMustBeCompleted)
        {
            if (!string.IsNullOrEmpty(tutorialPartName))
            {
                List<string> tutorialPartsLeft = player.GetTutorialPartsLeft();

                var isTutorialPartCompleted = !tutorialPartsLeft.Contains(tutorialPartName);

                return isTutorialPartCompleted == isTutorialPartMustBeCompleted;
            }

            return true;
        }
    }
}
