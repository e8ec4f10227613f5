namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A skill of a soldier after a battle, with the index of the slot that holds it.
    /// </summary>
    public sealed class SkillInfo
    {
        public SkillName Name { get; set; }

        /// <summary>
        /// The skill's weight.
        /// </summary>
        public int Value { get; set; }

        public bool IsBroken { get; set; }

        public int SlotIndex { get; set; }
    }
}
