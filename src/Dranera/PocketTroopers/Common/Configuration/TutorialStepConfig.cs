namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A step of a tutorial part: a message, then a user action to wait for.
    /// </summary>
    public sealed class TutorialStepConfig
    {
        public TutorialTextMessage Message { get; set; }

        public TutorialWaitUserAction WaitUserAction { get; set; }
    }
}
