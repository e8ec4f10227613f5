// Stand-in for the Unity engine: QualitySettings with Unity's default quality levels (nothing is rendered).
namespace UnityEngine
{
    /// <summary>The quality levels of the project and the current one.</summary>
    public static class QualitySettings
    {
        private static int level = names.Length - 1;

        /// <summary>The names of the quality levels, lowest first.</summary>
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
