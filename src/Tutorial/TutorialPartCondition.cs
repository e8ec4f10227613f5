/*
 * Passes when a given part's IsCompleted equals the expected value supplied at construction. It
 * takes no configuration parameters, so Initialize is empty.
 */
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public sealed class TutorialPartCondition : TutorialCondition
    {
        private readonly TutorialPart tutorialTutorialPart;

        public TutorialPartCondition(TutorialPart tutorialTutorialPart, bool isPartCompleted)
        {
            this.tutorialTutorialPart = tutorialTutorialPart;
            IsPartCompleted = isPartCompleted;
        }

        public bool IsPartCompleted { get; private set; }

        public override bool Check()
        {
            return tutorialTutorialPart.IsCompleted == IsPartCompleted;
        }

        protected override void Initialize(TutorialActionCondition actionCondition) { }
    }
}
