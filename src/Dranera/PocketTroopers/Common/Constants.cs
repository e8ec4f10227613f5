namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Constants of the shared game model: the layout of the skill slot indices that the client and
    /// the server share.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Index of the first active skill slot of a soldier; the passive slots 0-15 come before it.
        /// </summary>
        public const int SoldierActiveSlotsStartIndex = 16;

        /// <summary>
        /// Number of active skill slots of a soldier.
        /// </summary>
        public const int SoldierActiveSlotsCount = 4;

        /// <summary>
        /// Index of the first arsenal slot; every lower index is a soldier's slot.
        /// </summary>
        public const int ArsenalSlotsStartIndex = 100;
    }
}
