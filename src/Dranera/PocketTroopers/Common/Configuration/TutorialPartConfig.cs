using System.Collections.ObjectModel;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A tutorial part: its steps, when it starts and when it is skipped. Of the parts whose start
    /// condition holds, the one with the highest priority runs.
    /// </summary>
    public sealed class TutorialPartConfig
    {
        public TutorialPartConfig()
        {
            this.Steps = new Collection<TutorialStepConfig>();
        }

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public bool CanSkip { get; set; }

        public int Priority { get; set; }

        public TutorialActionCondition StartCondition { get; set; }

        public TutorialActionCondition SkipCondition { get; set; }

        public Collection<TutorialStepConfig> Steps { get; set; }
    }
}
