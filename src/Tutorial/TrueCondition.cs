/*
 * A condition that always passes and reads no parameters, so its Initialize has nothing to do.
 */
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public sealed class TrueCondition : TutorialCondition
    {
        public TrueCondition()
        {
        }

        public override bool Check()
        {
            return true;
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            // no logic
        }
    }
}
