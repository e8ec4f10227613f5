namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The message of a tutorial step: its localization key and where it is shown.
    /// </summary>
    public sealed class TutorialTextMessage
    {
        public string MessageKey { get; set; }

        public TutorialTextMessagePosition MessagePosition { get; set; }
    }
}
