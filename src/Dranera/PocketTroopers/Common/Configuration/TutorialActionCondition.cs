using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A condition of a tutorial part; And and Or conditions combine their inner conditions.
    /// </summary>
    public sealed class TutorialActionCondition : TutorialParameters
    {
        public TutorialActionCondition()
        {
            this.InnerConditions = new List<TutorialActionCondition>();
        }

        public TutorialConditionName Name { get; set; }

        public IList<TutorialActionCondition> InnerConditions { get; set; }
    }
}
