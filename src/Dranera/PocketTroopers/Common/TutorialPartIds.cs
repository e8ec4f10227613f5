namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Names of the story's tutorial parts that analytics reports.
    /// </summary>
    public static class TutorialPartIds
    {
        public const string Cutscene1 = "Cutscene1";

        public const string Cutscene2 = "Cutscene2";

        /// <summary>
        /// The part that waits for the end of the story's sixth battle.
        /// </summary>
        public const string GetPartBattle6WaitEndBattle = "Battle6WaitEndBattle";
    }
}
