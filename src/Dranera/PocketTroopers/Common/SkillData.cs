namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A skill as the server sends it: its name, its weight (Value) and whether it is broken.
    /// </summary>
    public sealed class SkillData
    {
        public SkillName Name { get; set; }

        /// <summary>
        /// The skill's weight, from which its level follows.
        /// </summary>
        public int Value { get; set; }

        public bool IsBroken { get; set; }
    }
}
