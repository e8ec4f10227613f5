using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The user action that a tutorial step waits for, and the locations where it can happen.
    /// </summary>
    public sealed class TutorialWaitUserAction : TutorialParameters
    {
        public TutorialWaitUserAction()
        {
            this.RequiredLocations = new List<string>();
        }

        public TutorialWaitUserActionName Name { get; set; }

        public IList<string> RequiredLocations { get; set; }
    }
}
